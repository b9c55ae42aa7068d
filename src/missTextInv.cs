using UnityEngine;

/// <summary>
/// Hides its object once time runs out; SetMiss sets time to 4 seconds before showing it.
/// </summary>
public class missTextInv : MonoBehaviour {
    public float time;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        time -= Time.deltaTime;
        if(time <= 0)
        {
            this.gameObject.SetActive(false);
        }
	}
}

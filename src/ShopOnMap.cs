using UnityEngine;

/// <summary>
/// Points where the shop places the car and the camera while this shop is in use.
/// </summary>
public class ShopOnMap : MonoBehaviour {
    public Transform CamPos;
    public Transform CarPos;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

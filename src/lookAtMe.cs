using UnityEngine;

/// <summary>
/// Billboard that turns this object to face the main camera every frame.
/// </summary>
public class lookAtMe : MonoBehaviour {
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.LookAt(Camera.main.transform);
    }
}

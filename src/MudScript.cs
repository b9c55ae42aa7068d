/*
 * Checks entering colliders for the car tag; the matching branch does nothing.
 */
using UnityEngine;

public class MudScript : MonoBehaviour {

	void Start ()
    {
	}
	

	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider coll)
    {
        if ( coll.CompareTag("car"))
        {
        }       
    }
}

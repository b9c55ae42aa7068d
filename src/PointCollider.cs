/*
 * Stores idPoint and checks trigger entries for the car tag, and does nothing more.
 */
using UnityEngine;

public class PointCollider : MonoBehaviour {
    public int idPoint;
	
	void Start ()
    {
	}
	

	void Update ()
    {
	}

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("car"))
        {            
        }
    }
}

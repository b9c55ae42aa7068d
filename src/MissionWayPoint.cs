/*
 * Holds a GameManager reference and has activate and deactivate methods that do nothing.
 */
using UnityEngine;

public class MissionWayPoint : MonoBehaviour {

    public GameManager gm;

	void Start ()
    {
	
	}
	

	void Update ()
    {
        
	}

    public void PointDiactivate()
    {
        
    }
    public void PointActivate()
    {
       
    }
}

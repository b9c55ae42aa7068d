/*
 * A MonoBehaviour with empty Start and Update callbacks and no state.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

    

	void Start ()
    {
        
	}
	

	void Update ()
    {
        
	}
}

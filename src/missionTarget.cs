using UnityEngine;

/// <summary>
/// A mission trigger. WP holds the possible next targets; static missions pay Reward instead of the
/// generated amount.
/// </summary>
public class missionTarget : MonoBehaviour {
    //Transform
    public Transform[] WP;
    public bool staticMis;
    public int Reward;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

using UnityEngine;

/// <summary>
/// Turns this object toward the target every frame; target is reassigned when a mission is
/// completed.
/// </summary>
public class iLook : MonoBehaviour {
	public Transform target;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.LookAt(target);
	}
}

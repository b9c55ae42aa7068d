/*
 * Every frame, keeps this object 650 units above the GameManager's active car, copying its pitch
 * and roll and turning its yaw by 180°.
 */
using UnityEngine;

public class TransformForPlayer : MonoBehaviour {
    public GameManager gm;
	// Use this for initialization
	void Start () {
        gm = FindObjectOfType<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(gm.car[gm.idCar].transform.position.x, gm.car[gm.idCar].transform.position.y + 650, gm.car[gm.idCar].transform.position.z);
        transform.eulerAngles = new Vector3(gm.car[gm.idCar].transform.eulerAngles.x, gm.car[gm.idCar].transform.eulerAngles.y + 180, gm.car[gm.idCar].transform.eulerAngles.z);
    }
}

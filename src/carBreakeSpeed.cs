/*
 * Brakes the rear wheels of the car while it stays in this trigger, with hysteresis: braking
 * starts at a random upper speed and stops below a random lower one.
 */
using UnityEngine;

public class carBreakeSpeed : MonoBehaviour {
	
	public RCCCarControllerV2	car;
	public int					maxSpeedInMud;
	public int					minSpeedInMud;
	public bool					unSpeeding = true;

	// Use this for initialization
	void Start () {
		maxSpeedInMud = Random.Range(10, 20);
		minSpeedInMud = Random.Range(3, 10);
		// The controller sits on the grandparent of this object.
		car = this.transform.parent.transform.parent.GetComponent<RCCCarControllerV2>();
	}
	
	void OnTriggerStay( Collider coll ){
		if(car.speed >= maxSpeedInMud){
			unSpeeding = true;
			minSpeedInMud = Random.Range(3, 10);
		}

		if(car.speed >= minSpeedInMud && unSpeeding){
			// Torque falls as speed rises: brake 100 at speed 20 gives 100*1.25/20 = 6.25.
			car.ApplyBrakeTorque(car.RearLeftWheelCollider, car.brake * 1.25f / car.speed);
			car.ApplyBrakeTorque(car.RearRightWheelCollider, car.brake * 1.25f / car.speed);
		}
		else if(unSpeeding){
			maxSpeedInMud = Random.Range(10, 20);
			// Below the lower bound, braking is released and stays off until speed again reaches a
			// freshly rolled upper bound.
			unSpeeding = false;
			car.ApplyBrakeTorque(car.RearLeftWheelCollider, 0f);
			car.ApplyBrakeTorque(car.RearRightWheelCollider, 0f);
		}
	}
}

/*
 * Handles a wheel's mud trigger. On entry it cuts torque, top speed and velocity, and it restores
 * them on exit. While the wheel stays inside, it scales two particle systems by car speed. When
 * dontNeedSlow is set, only the particles and wheel radius change. Enter and exit must come in
 * pairs, or the ±50 torque changes drift.
 */
using UnityEngine;

public class MudChecker : MonoBehaviour {

    public ParticleSystem p1, p2;
    public RCCCarControllerV2 car;
    public bool InMud, dontNeedSlow;
	
	void Start ()
    {
       
	}
	

	void Update ()
    {
	
	}

    void OnTriggerStay(Collider coll)
    {
        if(!dontNeedSlow)
        {
            InMud = true;
        }
        p1.enableEmission = true;
        p2.enableEmission = true;
        // At a speed of 60, particles start at speed 30 with size 2.
        p1.startSpeed = car.speed / 2;
        p2.startSpeed = car.speed / 2;
        p1.startSize = car.speed / 30;
        p2.startSize = car.speed / 30;
    }
    void OnTriggerEnter(Collider coll)
    {
        // Shrinks the wheel so it sits 0.15 lower in the mud; the exit handler sets the radius
        // back. The parent of p1 must have a WheelCollider.
        p1.transform.parent.GetComponent<WheelCollider>().radius = 0.4154788f;
        if(!dontNeedSlow)
        {
            
            car.engineTorque -= 50;
            if (car.maxspeed > 10)
            {
                // Takes off a quarter but never goes below 10: 40 becomes 30, and 12 becomes 9 and
                // is then raised to 10.
                car.maxspeed -= car.maxspeed / 4;
                if (car.maxspeed < 10)
                {
                    car.maxspeed = 10;
                }
            }
            
            // Cuts the speed by 15% once on entry.
            car.GetComponent<Rigidbody>().velocity *= 0.85f;
            
        }
    }
    void OnTriggerExit(Collider coll)
    {
        p1.enableEmission = false;
        p2.enableEmission = false;
        p1.transform.parent.GetComponent<WheelCollider>().radius = 0.5654788f;
        if(!dontNeedSlow)
        {
            InMud = false;
            
            car.engineTorque += 50;
            if (car.maxspeed < car.GetComponent<carStatsBox>().maxSpeed)
            {
                // Adds a quarter of the stats top speed, capped at that top speed: 30 with a cap
                // of 40 gives 40.
                car.maxspeed += car.GetComponent<carStatsBox>().maxSpeed / 4;
                if (car.maxspeed > car.GetComponent<carStatsBox>().maxSpeed)
                {
                    car.maxspeed = car.GetComponent<carStatsBox>().maxSpeed;
                }
            }
            else
            {
                car.maxspeed = car.GetComponent<carStatsBox>().maxSpeed;
            }
        }
    }
    
}

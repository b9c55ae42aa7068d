// Stand-in for the car-physics asset's car controller: holds the engine, speed and steering
// values the game sets, keeps the car's velocity to maxspeed, brakes wheels and resets the car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

    public WheelCollider RearLeftWheelCollider;
    public WheelCollider RearRightWheelCollider;
    public float engineTorque;
    public float maxspeed;
    public float brake;
    public float defSteerAngle;

    // km/h, from the Rigidbody's velocity.
    public float speed
    {
        get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }
    }

    void Update ()
    {
        Rigidbody rigid = GetComponent<Rigidbody>();
        if (speed > maxspeed)
        {
            rigid.velocity = rigid.velocity * (maxspeed / speed);
        }
    }

    public void ApplyBrakeTorque(WheelCollider wheel, float torque)
    {
        wheel.brakeTorque = torque;
    }

    /// <summary>
    /// Sets the car back on its wheels where it stands: heading kept, tilt cleared, lifted a
    /// little and stopped.
    /// </summary>
    public void ResetCar()
    {
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        transform.position += Vector3.up;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}

// Stand-in for the car-physics asset's follow camera: while enabled it keeps the camera behind
// and above playerCar, looking at it.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {

    public Transform playerCar;
    const float distance = 8;
    const float height = 3;

    void Update ()
    {
        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar);
    }
}

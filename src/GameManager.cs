/*
 * Runs the selected player car, car[idCar], in response to UI calls and the Z key. It pauses the
 * game and loads scenes, and it changes the car's brake, torque, top speed, mass, health and fuel.
 * It also moves the main camera between the follow rig and fixed mounts on the car. OnLow, OnDiff
 * and idCam hold the current state of these toggles, so each call to Low or Diff undoes the one
 * before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public GameObject[] car;
    public int idCar;
    /// <summary>
    /// Low adds torque and halves mass on one call and undoes both on the next, so these only stay
    /// balanced if nothing else flips them.
    /// </summary>
    bool OnLow;
    bool OnDiff;
    float speedUnLow;
    public Transform looker;
    public int missionNumber;
    public GameObject MissText;
    public string[] missionInfo;
    public Transform[] Missions;
    ShopManager shm;
    public Transform startPos;
    public GameObject loc;
    public GameObject loseWind;
    public bool deth;
    /// <summary>
    /// A value of 0 means the follow camera; values 1 to 3 select carStatsBox.CamPos[idCam - 1].
    /// </summary>
    int idCam;

	void Start ()
    {
        Instantiate(loc);
        shm = GetComponent<ShopManager>();
        Camera.main.GetComponent<RCCCarCamera>().playerCar = car[idCar].transform;
        // Turns the camera's yaw to the car's heading plus 135 degrees and keeps its pitch and
        // roll.
        Camera.main.transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x,Camera.main.GetComponent<RCCCarCamera>().playerCar.eulerAngles.y + 135, Camera.main.transform.eulerAngles.z);
	}

	
	void Update ()
    {
        // Only the position follows the car; looker keeps its own rotation.
        looker.position = car[idCar].transform.position;
        if(Input.GetKeyDown(KeyCode.Z))
        {
            Reset();
        }
	}

    public void Pause(int scale)
    {
        // 0 stops scaled time and physics, and 1 sets normal speed.
        Time.timeScale = scale;
    }

    public void Replay()
    {
        // Time.timeScale stays the same across scene loads, so the game is unpaused before the
        // reload.
        Pause(1);
        // Removes every stored PlayerPrefs key, not only the keys for this level.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(1);
    }

    public void Menu()
    {
        shm.SavePlayerPrefs();
        Application.LoadLevel(0);
    }

    public void BackCar()
    {
        car[idCar].transform.position = startPos.position;
        car[idCar].transform.rotation = startPos.rotation;
    }

    public void AnitiBrake()
    {
        // A brake torque of 0 releases the rear wheels.
        car[idCar].GetComponent<RCCCarControllerV2>().ApplyBrakeTorque(car[idCar].GetComponent<RCCCarControllerV2>().RearLeftWheelCollider, 0);
        car[idCar].GetComponent<RCCCarControllerV2>().ApplyBrakeTorque(car[idCar].GetComponent<RCCCarControllerV2>().RearRightWheelCollider, 0);

    }

    public void Brake()
    {
        car[idCar].GetComponent<RCCCarControllerV2>().brake = 4000;
    }

    public void Reset()
    {
        car[idCar].GetComponent<RCCCarControllerV2>().ResetCar();
    }

    public void resetHP()
    {
        car[idCar].GetComponent<carStatsBox>().HpCurrent = car[idCar].GetComponent<carStatsBox>().HpMax;
        car[idCar].GetComponent<carStatsBox>().FuelCurrent = car[idCar].GetComponent<carStatsBox>().FuelMax;
    }

    public void Low()
    {
        car[idCar].GetComponent<carStatsBox>().CheckWheel();
        // In low gear the top speed is capped at 10, torque rises by 3000 and mass is halved;
        // turning it off reverses these steps.
        OnLow = !OnLow;
        if(OnLow)
        {
            car[idCar].GetComponent<RCCCarControllerV2>().engineTorque += 3000;
            car[idCar].GetComponent<RCCCarControllerV2>().maxspeed = 10;
            car[idCar].GetComponent<carStatsBox>().maxSpeed = 10;
            car[idCar].GetComponent<Rigidbody>().mass /= 2;
        }
        else
        {
            speedUnLow = car[idCar].GetComponent<carStatsBox>().MaxSpeedCar;
            car[idCar].GetComponent<RCCCarControllerV2>().engineTorque -= 3000;
            // Each wheel in mud takes off a quarter of the speed left, so 80 with two wheels gives
            // 80, then 60, then 45.
            for(int i = 0; i < car[idCar].GetComponent<carStatsBox>().whiilInMud; i++)
            {
                speedUnLow -= speedUnLow / 4;
            }
            car[idCar].GetComponent<RCCCarControllerV2>().maxspeed = speedUnLow;
            // The stats box goes back to the full speed, while the controller keeps the speed
            // reduced for mud.
            car[idCar].GetComponent<carStatsBox>().maxSpeed = car[idCar].GetComponent<carStatsBox>().MaxSpeedCar;
            car[idCar].GetComponent<Rigidbody>().mass *= 2;
        }
        
    }

    public void Diff()
    {
        OnDiff = !OnDiff;
        if (OnDiff)
        {
            car[idCar].GetComponent<RCCCarControllerV2>().engineTorque += 500;
        }
        else
        {
            car[idCar].GetComponent<RCCCarControllerV2>().engineTorque -= 500;
        }

    }

    public void Death()
    {
        // This flag makes the lose window and the event fire only once, even when Death is called
        // on several frames.
        if (!deth)
        {
            Debug.Log("Sasi LOH");
            loseWind.SetActive(true);
            Pause(0);
            deth = true;
            // Reports the loss through a component that is looked up by object name.
            GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("User Lose");
        }
    }

    public void CamReset()
    {
        idCam = 0;
        Camera.main.transform.parent = null;
        Camera.main.GetComponent<RCCCarCamera>().enabled = true;
        Camera.main.GetComponent<RCCCarCamera>().playerCar = car[idCar].transform;
        // Turns the car controller back on together with the follow camera.
        car[idCar].GetComponent<RCCCarControllerV2>().enabled = true;
    }

    public void CamChanger()
    {
        idCam++;
        // Cycles through 0, 1, 2, 3 and back to 0.
        if ( idCam > 3)
        {
            idCam = 0;
        }
        if(idCam == 0)
        {
            Camera.main.transform.parent = null;
            Camera.main.GetComponent<RCCCarCamera>().enabled = true;
            Camera.main.GetComponent<RCCCarCamera>().playerCar = car[idCar].transform;
        }
        else
        {
            Camera.main.GetComponent<RCCCarCamera>().enabled = false;
            // Parenting keeps the camera on the mount while the car moves, and the two lines after
            // it snap the camera into place. CamPos needs at least three entries.
            Camera.main.transform.parent = car[idCar].GetComponent<carStatsBox>().CamPos[idCam - 1];
            Camera.main.transform.position = car[idCar].GetComponent<carStatsBox>().CamPos[idCam - 1].position;
            Camera.main.transform.rotation = car[idCar].GetComponent<carStatsBox>().CamPos[idCam - 1].rotation;
        }
        
    }

}

/*
 * Holds one car's health, fuel and upgrade levels, turns those levels into controller settings,
 * and handles the car's triggers and impacts. AssignVariables sets mass, top speed and the derived
 * maxima on load; UpdateStats reapplies upgrades after a shop purchase. Each frame Update burns
 * fuel in proportion to speed, turns the needle and target arrow and fills the HP and fuel bars.
 * Running out of fuel, water or impacts can call gm.Death. The trigger handlers toggle the refuel
 * and shop buttons, give the shop its camera spots and pay mission rewards through ShopManager,
 * which then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class carStatsBox : MonoBehaviour {

    [Header("Mutable variables")]
    public float HpCurrent;
    public float FuelCurrent;

    [Header("Upgrades")]
    public int CarAccelLvl;
    public int CarMobilityLvl;
    public int CarHpMaxLvl;
    public int CarFuelMaxLvl;
    

    [Header("Constant variables")]
    public int MaxSpeedCar;
    public int MassCar;
    public int HpStart;
    public int FuelStart;
    public int AccelStart;
    public int MobilityStart;
    public int HpMax;
    public int FuelMax;

    public MudChecker[] WheelBox;
    public int whiilInMud;

    public int maxSpeed;
    RCCCarControllerV2 car;
    /// <summary>
    /// Set only in SetMiss, which LoadPlayerPrefs calls on the selected car; Update and the damage
    /// handlers use it.
    /// </summary>
    GameManager gm;
    ShopManager shm;

    public Transform iLookAtTarget;
    public GameObject ZapravB;
    //UI
    [Header("Interface")]
    public Transform arrow;
    public Transform arrowLook;
    public Image hpBar;
    public Image fuelBar;
    /// <summary>
    /// Seconds of initial forward push, set to 20 in Start.
    /// </summary>
    float timer;

    public Transform[] CamPos;


    void Start () {
        timer = 20;
        shm = FindObjectOfType<ShopManager>();
        car = GetComponent<RCCCarControllerV2>();
    }
	
	void Update () {
        if (FuelCurrent <= 0)
        {
            gm.Death();
        }

        if(timer > 0)
        {
            timer -= Time.deltaTime;
            // Adds a local forward force of 350 every frame while the timer lasts.
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 350);
        }
        
        // Fuel drops by speed/120 per second, so at speed 60 it drops 0.5 per second.
        FuelCurrent -= Time.deltaTime * car.speed/120;

        arrowLook.rotation = Quaternion.Euler(new Vector3(0, 0, -iLookAtTarget.eulerAngles.y + transform.eulerAngles.y));
        Vector3 arrowAngle = arrow.eulerAngles;
        // Needle angle: speed 0 points at 45° and speed 90 at -45°.
        arrowAngle.z = -car.speed + 45;
        arrow.eulerAngles = arrowAngle;
        hpBar.fillAmount = HpCurrent/HpMax;
        fuelBar.fillAmount = FuelCurrent/FuelMax;
    }

    public void UpdateStats()
    {
        car = GetComponent<RCCCarControllerV2>();
        // Each level adds 3: HpStart 100 at level 4 gives 112.
        HpMax = HpStart + 3 * CarHpMaxLvl;
        FuelMax = FuelStart + 3 * CarFuelMaxLvl;
        // Each accel level adds 25 torque and each mobility level adds 0.5° of steering.
        car.engineTorque = AccelStart + 25 * CarAccelLvl;
        car.defSteerAngle = MobilityStart + 0.5f * CarMobilityLvl;
        // Refills health and fuel to the new maxima.
        HpCurrent = HpMax;
        FuelCurrent = FuelMax;
    }

    public void AssignVariables()
    {
        car = GetComponent<RCCCarControllerV2>();
        HpMax = HpStart + 3 * CarHpMaxLvl;
        FuelMax = FuelStart + 3 * CarFuelMaxLvl;
        HpCurrent = HpMax;
        FuelCurrent = FuelMax;
        GetComponent<Rigidbody>().mass = MassCar;
        maxSpeed = MaxSpeedCar;
        car.engineTorque = AccelStart + 25 * CarAccelLvl;
        car.defSteerAngle = MobilityStart + 0.5f * CarMobilityLvl;
        car.maxspeed = MaxSpeedCar;
    }

    /// <summary>
    /// Counts the wheels whose MudChecker reports InMud and stores the count in whiilInMud.
    /// </summary>
    public void CheckWheel()
    {
        whiilInMud = 0;
        foreach (var item in WheelBox)
        {
            if (item.InMud)
            {
                whiilInMud += 1;
            }
        }

    }

    public void SetMiss()
    {
        gm = FindObjectOfType<GameManager>();
        gm.MissText.SetActive(true);
        gm.MissText.GetComponent<missTextInv>().time = 4;
        // missionNumber indexes missionInfo directly, so it must stay below that array's length.
        gm.MissText.GetComponentInChildren<Text>().text = gm.missionInfo[gm.missionNumber];
    }

    void OnTriggerExit (Collider coll)
    {
        if (coll.CompareTag("shop"))
        {
            shm.shopButton.SetActive(false);
            // Shows the shop marker again after it was hidden on entry.
            coll.GetComponent<MeshRenderer>().enabled = true;
        }

        if (coll.CompareTag("fuel"))
        {
            ZapravB.SetActive(false);
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.CompareTag("Water"))
        {
            // Water costs 10 HP per second while the car stays inside it.
            HpCurrent -= Time.deltaTime * 10;
            if(HpCurrent <= 0)
            {
                gm.Death();
            }
            Debug.Log("Water");
        }
    }

    /// <summary>
    /// Refuels to FuelMax for a flat 200 when money allows; otherwise nothing happens.
    /// </summary>
    public void Zaprav()
    {
        if (shm.money >= 200)
        {
            shm.money -= 200;
            FuelCurrent = FuelMax;
        }
    }

    void OnTriggerEnter( Collider coll ){
        if (coll.CompareTag("fuel"))
        {
            ZapravB.SetActive(true);
        }

        if (coll.CompareTag("shop"))
        {
            shm.shopButton.SetActive(true);
            coll.GetComponent<MeshRenderer>().enabled = false;
            shm.CarPos = coll.GetComponent<ShopOnMap>().CarPos;
            shm.CamShop = coll.GetComponent<ShopOnMap>().CamPos;
        }
        if (coll.CompareTag("Mission"))
        {
            //target
            int tNum = Random.Range(0, coll.GetComponent<missionTarget>().WP.Length);
            iLookAtTarget.GetComponent<iLook>().target = coll.GetComponent<missionTarget>().WP[tNum];
            coll.GetComponent<missionTarget>().WP[tNum].gameObject.SetActive(true);

            if (!coll.GetComponent<missionTarget>().staticMis)
            {
                // At missionNumber 2 this pays 1000 + 1000 - 11 = 1989.
                shm.money += 1000 + 500 * gm.missionNumber - 11; //GENERATE MONEY 
            }
            else
            {
                shm.money += coll.GetComponent<missionTarget>().Reward;
                SetMiss();
            }

            gm.missionNumber += 1;//NUMBER OF MISSION
            gm.looker.GetComponent<iLook>().target = coll.GetComponent<missionTarget>().WP[tNum];
            // Saves the new money and mission number, then disables the trigger so it cannot pay
            // again.
            shm.SavePlayerPrefs();
            coll.gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter (Collision coll)
    {
        // Impact damage is half the relative speed, so a hit at 20 costs 10 HP.
        HpCurrent -= coll.relativeVelocity.magnitude / 2;
        if (HpCurrent <= 0)
        {
            gm.Death();
        }
    }
}

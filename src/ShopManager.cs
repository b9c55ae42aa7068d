/*
 * Runs the car shop and its saved state: money, which entries of carBox are owned, which car is
 * selected and each car's upgrade levels, all kept in PlayerPrefs. Awake loads that state; when
 * scene index 1 is loaded it also needs a GameManager on the same object, enables only the
 * selected car and restores the mission number. In scene index 0, Update redraws the stat bars,
 * prices and button caption for the car at id every frame. UpgradeStat, BuyCar and shopExit change
 * the state and then call SavePlayerPrefs, which writes it all back; selectCar steps id with
 * wrap-around.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {
    /// <summary>
    /// Set only when scene index 1 is loaded; LoadPlayerPrefs and SavePlayerPrefs read it only
    /// inside their scene-1 branches.
    /// </summary>
    private GameManager gm;
    private MissionManager mm;

    /// <summary>
    /// Loaded from MONEY with a default of 1000 when the key is absent, spent on purchases and
    /// upgrades, and written back on every save.
    /// </summary>
    public int money;
    [System.Serializable]
    public class Garage
    {
        public int count;
        public GameObject carModel;
        public bool bought;
    }
    /// <summary>
    /// Order matters: a car can be bought only after the one before it, and the saved BOUGHT_CARS
    /// count marks the first N entries as owned.
    /// </summary>
    public Garage[] carBox;

    /// <summary>
    /// Index of the car shown in the shop; it indexes carBox, carStats and carImage alike.
    /// </summary>
    public int id;
    /// <summary>
    /// Scratch counter used only inside SavePlayerPrefs and reset to 0 after each save so counts do
    /// not pile up.
    /// </summary>
    private int boughtCars;

    /// <summary>
    /// The first three entries correspond to the three groups of saved upgrade keys.
    /// </summary>
    public carStatsBox[] carStats;

    public GameObject shopButton;
    public Text carCost;
    public Text moneyShop;
    public GameObject LOCK;

    [Header("shop")]
    public Image barHp;
    public Image barFuel;
    public Image barAccel;
    public Image barMobility;
    public Text hpCount;
    public Text fuelCount;
    public Text accelCount;
    public Text mobilityCount;
    public Transform CamShop;
    public Transform CarPos;

    /// <summary>
    /// Selected car, saved as idSelected; it is the only car enabled when scene index 1 loads.
    /// </summary>
    public int idStartCar;
    public Text buttonShopText;
    public GameObject[] carImage;
    public Text moneyText;

    void Awake()
    {
        // gm must be found before LoadPlayerPrefs runs below, because that method uses it in scene
        // index 1.
        if (Application.loadedLevel == 1)
        {
            gm = GetComponent<GameManager>();
        }
        mm = GetComponent<MissionManager>();
        LoadPlayerPrefs();
    }

    void Update () {
        if (Application.loadedLevel == 0)
        {
            // Levels run 0..10, so dividing by 10 gives a 0..1 fill; level 5 fills half the bar.
            barHp.fillAmount = carStats[id].CarHpMaxLvl / 10f;
            barFuel.fillAmount = carStats[id].CarFuelMaxLvl / 10f;
            barAccel.fillAmount = carStats[id].CarAccelLvl / 10f;
            barMobility.fillAmount = carStats[id].CarMobilityLvl / 10f;

            // Upgrade prices grow with the car index: for id 2 an HP level costs 125*3 = 375.
            // These formulas must match the ones charged in UpgradeStat.
            hpCount.text = (125*(id+1)).ToString();
            fuelCount.text = (175 * (id + 1)).ToString();
            accelCount.text = (100 * (id + 1)).ToString();
            mobilityCount.text = (150 * (id + 1)).ToString();

            if (!carBox[id].bought)
            {
                // Car 0 has no predecessor, so when it is not owned the cost caption is left as it
                // was.
                if (id - 1 >= 0)
                {
                    if (!carBox[id].bought && carBox[id - 1].bought)
                    {
                        carCost.text = "COST : " + carBox[id].count.ToString();
                    }
                    else
                    {
                        carCost.text = "LOCKED";
                        LOCK.SetActive(true);
                    }
                }
            }
            else
            {
                carCost.text = "BOUGHT";
            }

            // When id equals idStartCar but the car is not owned, no branch matches and the
            // caption keeps its previous text.
            if ((id != idStartCar) && carBox[id].bought)
            {
                buttonShopText.text = "SELECT";
            }
            else if ((id != idStartCar) && !carBox[id].bought)
            {
                buttonShopText.text = "BUY CAR";
            }
            else if ((id == idStartCar) && carBox[id].bought)
            {
                buttonShopText.text = "SELECTED";
            }
        }

        // Runs in every scene, unlike the shop block above.
        moneyText.text = money.ToString();


    }

    /// <summary>
    /// Raises one stat of the shown car by one level when the car is owned, the level is below 10
    /// and money covers the price. Any stat string other than hp, fuel, accel or mobility changes
    /// nothing but still saves. UpdateStats then recomputes the maxima and refills HP and fuel.
    /// </summary>
    public void UpgradeStat(string stat)
    {
        carStatsBox carStatsBox = carBox[id].carModel.GetComponent<carStatsBox>();

        if (carBox[id].bought)
        {
            if (stat == "hp")
            {
                // Example: with id 1 and HP level 4, money 300 buys level 5 for 250, leaving 50.
                if ((carStatsBox.CarHpMaxLvl < 10) && (money >= 125*(id+1)))
                {
                    money -= 125 * (id + 1);
                    carStatsBox.CarHpMaxLvl += 1;
                    carStatsBox.UpdateStats();                  
                }
            }
            else if (stat == "fuel")
            {
                if ((carStatsBox.CarFuelMaxLvl < 10) && (money >= 175 * (id + 1)))
                {
                    money -= 175 * (id + 1);
                    carStatsBox.CarFuelMaxLvl += 1;
                    carStatsBox.UpdateStats();
                }
            }
            else if (stat == "accel")
            {
                if ((carStatsBox.CarAccelLvl < 10) && (money >= 100 * (id + 1)))
                {
                    money -= 100 * (id + 1);
                    carStatsBox.CarAccelLvl += 1;
                    carStatsBox.UpdateStats();
                }
            }
            else if (stat == "mobility")
            {
                if ((carStatsBox.CarMobilityLvl < 10) && (money >= 150 * (id + 1)))
                {
                    money -= 150 * (id + 1);
                    carStatsBox.CarMobilityLvl += 1;
                    carStatsBox.UpdateStats();
                }
            }
            // Saves after every call on an owned car, even when no upgrade was bought.
            SavePlayerPrefs();
        }
        
    }

    public void shopExit()
    {
        // Resets the shown car to the selected one before saving, because SavePlayerPrefs stores
        // id as idSelected.
        id = idStartCar;
        SavePlayerPrefs();
    }

    /// <summary>
    /// Selects an owned car, or buys and selects the shown car when money covers its price. A
    /// purchase needs the previous car to be owned, except for car 0, which has no predecessor.
    /// </summary>
    public void BuyCar()
    {
        // An owned car is selected here whatever the money; the save happens only if the money
        // check below also passes.
        if (carBox[id].bought)
        {
            idStartCar = id;
        }

        if (money >= carBox[id].count)
        {
            if (id - 1 >= 0)
            {
                // A car is bought only when the previous car is owned; a locked car is neither
                // bought nor selected. Setting count to 0 makes later affordability checks always
                // pass.
                if (!carBox[id].bought && carBox[id - 1].bought)
                {
                    money -= carBox[id].count;
                    carBox[id].count = 0;
                    carBox[id].bought = true;
                }
                else if (!carBox[id].bought)
                {
                    // A locked car leaves without changing the selection or saving.
                    return;
                }
                carCost.text = "BOUGHT";
                buttonShopText.text = "SELECTED";
                carBox[id].bought = true;
                idStartCar = id;
                SavePlayerPrefs();
            }
            else
            {
                // Car 0 is marked bought and selected here without any money being deducted.
                carCost.text = "BOUGHT";
                buttonShopText.text = "SELECTED";
                carBox[id].bought = true;
                idStartCar = id;
                SavePlayerPrefs();
            }
        }
    }

    /// <summary>
    /// Parks the shown car at CarPos, stopped and with its controller off, and moves the main
    /// camera to CamShop. It uses gm, which Awake sets only in scene index 1.
    /// </summary>
    public void Cam()
    {
        gm.CamReset();
        carBox[id].carModel.GetComponent<RCCCarControllerV2>().enabled = false;
        carBox[id].carModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
        carBox[id].carModel.transform.position = CarPos.position; 
        carBox[id].carModel.transform.rotation = CarPos.rotation;
        Camera.main.GetComponent<RCCCarCamera>().enabled = false;
        Camera.main.transform.position = CamShop.position;
        Camera.main.transform.rotation = CamShop.rotation;
        // The camera's yaw is the car's plus 180, so a car at 30° gives a camera yaw of 210° and
        // the camera looks back along the car's heading.
        Camera.main.transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x, carBox[id].carModel.transform.eulerAngles.y + 180, Camera.main.transform.eulerAngles.z);
    }

    /// <summary>
    /// Adds side to id and wraps, so +1 from the last index gives 0 and -1 from 0 gives the last
    /// index. It then shows only that car's model and image.
    /// </summary>
    public void selectCar(int side)
    {
        id += side;
        // Clears the lock overlay on each switch; Update turns it back on when the new car is
        // locked.
        LOCK.SetActive(false);
        if (id > carBox.Length - 1)
        {
            id = 0;
        }
        if(id < 0)
        {
            id = carBox.Length - 1;
        }

        foreach (var item in carBox/*попередні машини*/)
        {
            carBox[id].carModel.GetComponent<RCCCarControllerV2>().enabled = false;
            item.carModel.SetActive(false);
        }
        foreach (var item in carImage)
        {
            item.SetActive(false);
        }

        carImage[id].SetActive(true);
        carBox[id].carModel.SetActive(true);
        // Zeroes the Rigidbody velocity so the newly shown model stands still.
        carBox[id].carModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>
    /// Restores upgrade levels, owned cars, money and the selection. Missing keys read as 0, except
    /// MONEY, which defaults to 1000.
    /// </summary>
    public void LoadPlayerPrefs()
    {
        carStats[0].CarHpMaxLvl = PlayerPrefs.GetInt("ZIL_HP");
        carStats[0].CarFuelMaxLvl = PlayerPrefs.GetInt("ZIL_FUEL");
        carStats[0].CarAccelLvl = PlayerPrefs.GetInt("ZIL_ACCEL");
        carStats[0].CarMobilityLvl = PlayerPrefs.GetInt("ZIL_MOBILITY");

        carStats[1].CarHpMaxLvl = PlayerPrefs.GetInt("KRAZ_HP");
        carStats[1].CarFuelMaxLvl = PlayerPrefs.GetInt("KRAZ_FUEL");
        carStats[1].CarAccelLvl = PlayerPrefs.GetInt("KRAZ_ACCEL");
        carStats[1].CarMobilityLvl = PlayerPrefs.GetInt("KRAZ_MOBILITY");

        carStats[2].CarHpMaxLvl = PlayerPrefs.GetInt("URAL_HP");
        carStats[2].CarFuelMaxLvl = PlayerPrefs.GetInt("URAL_FUEL");
        carStats[2].CarAccelLvl = PlayerPrefs.GetInt("URAL_ACCEL");
        carStats[2].CarMobilityLvl = PlayerPrefs.GetInt("URAL_MOBILITY");


        // Only a count is stored, so ownership comes back as a prefix: BOUGHT_CARS 2 marks entries
        // 0 and 1 as bought.
        for (int i = 0; i < PlayerPrefs.GetInt("BOUGHT_CARS"); i++)
        {
            carBox[i].bought = true;
        }

        money = PlayerPrefs.GetInt("MONEY", 1000);

        idStartCar = PlayerPrefs.GetInt("idSelected");


        // In the driving scene the loaded levels are applied to the car physics, only the selected
        // car in gm.car is enabled, and the mission text is shown.
        if (Application.loadedLevel == 1)
        {
            carStats[0].AssignVariables();
            carStats[1].AssignVariables();
            carStats[2].AssignVariables();
            for (int i = 0; i < gm.car.Length /*машини*/; i++)
            {
                gm.car[i].SetActive(false);
            }
            id = idStartCar;
            // Keeps gm.idCar equal to id, because SavePlayerPrefs reads the active car back from
            // it in this scene.
            gm.idCar = id;
            gm.car[id/*нядхд того шоб грузило тільки ту яку обрав*/].SetActive(true);
            gm.CamReset();
            gm.missionNumber = PlayerPrefs.GetInt("MISSION_VALUE");
            carBox[id].carModel.GetComponent<carStatsBox>().SetMiss();
        }
    }

    /// <summary>
    /// Writes each car model's upgrade levels, the owned count, the selection, money and, in scene
    /// index 1, the mission number, then flushes with PlayerPrefs.Save.
    /// </summary>
    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("ZIL_HP", carBox[0].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("ZIL_FUEL", carBox[0].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("ZIL_ACCEL", carBox[0].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("ZIL_MOBILITY", carBox[0].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        PlayerPrefs.SetInt("KRAZ_HP", carBox[1].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("KRAZ_FUEL", carBox[1].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("KRAZ_ACCEL", carBox[1].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("KRAZ_MOBILITY", carBox[1].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        PlayerPrefs.SetInt("URAL_HP", carBox[2].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("URAL_FUEL", carBox[2].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("URAL_ACCEL", carBox[2].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("URAL_MOBILITY", carBox[2].carModel.GetComponent<carStatsBox>().CarMobilityLvl);


        // Only the number of owned cars is saved. LoadPlayerPrefs turns it back into a prefix,
        // which fits the buy-in-order rule in BuyCar.
        for (int i = 0; i < carBox.Length; i++)
        {
            if (carBox[i].bought)
            {
                boughtCars += 1;
            }
        }

        if (Application.loadedLevel == 1)
        {
            PlayerPrefs.SetInt("MISSION_VALUE", gm.missionNumber);
            // In the driving scene the selection saved is the active car from gm.idCar.
            id = gm.idCar;
        }

        PlayerPrefs.SetInt("idSelected", id);
        PlayerPrefs.SetInt("BOUGHT_CARS", boughtCars);
        boughtCars = 0;

        PlayerPrefs.SetInt("MONEY", money);
        PlayerPrefs.Save();
    }
}

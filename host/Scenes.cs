// The game's two scenes, built in code as their scene files would hold them: objects, scripts
// and the values set in the Inspector.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// One index links truckNames, prices and truckStats, so the three arrays must keep the same
    /// order and length. For example, index 1 is KRAZ, costs 1000 and has a mass of 6000.
    /// </summary>
    static readonly string[] truckNames = { "ZIL", "KRAZ", "URAL" };
    static readonly int[] prices = { 0, 1000, 3000 };
    // MaxSpeedCar, MassCar, HpStart, FuelStart, AccelStart, MobilityStart for each truck.
    static readonly int[][] truckStats = { new[] { 60, 4000, 100, 100, 1500, 30 }, new[] { 55, 6000, 150, 120, 2000, 28 }, new[] { 70, 5000, 200, 150, 2500, 32 } };

    public static void Register()
    {
        // These numbers are what Application.LoadLevel and loadedLevel use: 0 is the garage and 1
        // is the driving map.
        Engine.AddLevel(0, Garage);
        Engine.AddLevel(1, Driving);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, because the parent setter keeps the world pose.
        // Setting localPosition afterwards makes x, y and z relative to the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        // Setting the object inactive here calls no Awake, and during a level build Engine.Awaken
        // does nothing until the whole scene exists.
        go.SetActive(active);
        return go;
    }

    static T Ui<T>(string name, Transform canvas) where T : Component, new()
    {
        // The component goes on a new object of the same name under the canvas, so "show" lists it
        // by that name.
        return Make(name, canvas).AddComponent<T>();
    }

    // A prefab: a blank placeholder that is not part of the scene.
    static GameObject Loc()
    {
        GameObject loc = new GameObject("loc");
        // Once out of Engine.scene, the placeholder is never found, updated or awakened by Load. A
        // copy made by Instantiate is a new GameObject, so it adds itself to the scene.
        Engine.scene.Remove(loc);
        return loc;
    }

    static Transform MainCamera()
    {
        GameObject cam = Make("Main Camera", null, 0, 3, -8);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam.transform;
    }

    static GameObject Truck(int i, bool active)
    {
        // All trucks start at the same spot, half a unit up.
        GameObject truck = Make(truckNames[i], null, 0, 0.5f, 0, active);
        carStatsBox stats = truck.AddComponent<carStatsBox>();
        int[] s = truckStats[i];
        stats.MaxSpeedCar = s[0];
        stats.MassCar = s[1];
        stats.HpStart = s[2];
        stats.FuelStart = s[3];
        stats.AccelStart = s[4];
        stats.MobilityStart = s[5];
        truck.AddComponent<RCCCarControllerV2>().brake = 2000;
        // The Rigidbody's mass repeats MassCar, for example 4000 for ZIL.
        truck.AddComponent<Rigidbody>().mass = s[1];
        return truck;
    }

    // The garage fields of ShopManager, shared by the menu and the shop on the map.
    static ShopManager Shop(GameObject holder, Transform canvas, GameObject[] trucks)
    {
        ShopManager shm = holder.AddComponent<ShopManager>();
        // count holds the price: ZIL is 0, KRAZ is 1000 and URAL is 3000. Only the first truck
        // starts bought.
        shm.carBox = trucks.Select((t, i) => new ShopManager.Garage { count = prices[i], carModel = t, bought = i == 0 }).ToArray();
        shm.carStats = trucks.Select(t => t.GetComponent<carStatsBox>()).ToArray();
        // There is one picture per truck, and only the first is shown at the start.
        shm.carImage = truckNames.Select((n, i) => Make("carImage" + i, canvas, active: i == 0)).ToArray();
        shm.LOCK = Make("LOCK", canvas, active: false);
        // Engine.Load sets loadedLevel before it calls the builder. So the button is active when
        // built for the garage (0) and inactive on the map (1).
        shm.shopButton = Make("shopButton", canvas, active: Application.loadedLevel == 0);
        // Each Text and Image that ShopManager names is an object of the canvas under the field's name.
        foreach (FieldInfo field in typeof(ShopManager).GetFields().Where(f => f.FieldType == typeof(Text) || f.FieldType == typeof(Image)))
        {
            // Because each field gets its own canvas object named after it, "show" lists these
            // fields under their field names.
            GameObject ui = Make(field.Name, canvas);
            field.SetValue(shm, field.FieldType == typeof(Text) ? ui.AddComponent<Text>() : ui.AddComponent<Image>());
        }
        // In both scenes, MissionManager sits on the same object as ShopManager.
        holder.AddComponent<MissionManager>();
        return shm;
    }

    static void Garage()
    {
        MainCamera();
        Transform canvas = Make("Canvas").transform;
        GameObject menu = Make("Menu");
        menu.AddComponent<wtd>().loc = Loc();
        // In the garage only ZIL, the first truck, is active.
        GameObject[] trucks = truckNames.Select((n, i) => Truck(i, i == 0)).ToArray();
        foreach (GameObject truck in trucks)
        {
            // With carStatsBox disabled, Engine.Frame gives it no Start or Update. Awake still
            // runs, because Engine.Awaken does not check enabled.
            truck.GetComponent<carStatsBox>().enabled = false;
        }
        ShopManager shm = Shop(menu, canvas, trucks);
        shm.CamShop = Make("CamShop", null, 4, 2, 6).transform;
        shm.CarPos = Make("CarPos").transform;
    }

    static void Driving()
    {
        Transform cam = MainCamera();
        cam.gameObject.AddComponent<RCCCarCamera>();
        LODcam lod = cam.gameObject.AddComponent<LODcam>();
        // This sets the ninth entry of lodDistances to 300.
        lod.lodDistances[8] = 300;
        Transform canvas = Make("Canvas").transform;

        GameObject mission1 = Trigger("Mission1", "Mission", 0, 200);
        // Both mission targets start inactive.
        mission1.AddComponent<missionTarget>().WP = new[] { Make("Target1", null, 150, 0, 300, false).transform, Make("Target2", null, -150, 0, 300, false).transform };
        GameObject mission2 = Trigger("Mission2", "Mission", 100, 0);
        missionTarget staticMission = mission2.AddComponent<missionTarget>();
        // Only the second mission is marked static and carries a reward of 700.
        staticMission.staticMis = true;
        staticMission.Reward = 700;
        staticMission.WP = new[] { Make("Target3", null, 300, 0, 0, false).transform };

        GameObject holder = Make("GameManager");
        GameManager gm = holder.AddComponent<GameManager>();
        // On the map all three trucks are active at the start spot. Which one is driven is chosen
        // by gm.idCar, which the start program's commands use.
        gm.car = truckNames.Select((n, i) => Truck(i, true)).ToArray();
        gm.startPos = Make("startPos", null, 0, 0.5f).transform;
        gm.looker = Make("looker").transform;
        // The looker and each truck's iLookAtTarget point at the first mission at the start.
        gm.looker.gameObject.AddComponent<iLook>().target = mission1.transform;
        gm.MissText = Make("MissText", canvas, active: false);
        gm.MissText.AddComponent<missTextInv>();
        // MissionInfo is a child of the inactive MissText, so "show" lists it only after MissText
        // is shown.
        Ui<Text>("MissionInfo", gm.MissText.transform);
        // This builds ten texts, "Mission 1" to "Mission 10", while Missions holds two transforms.
        gm.missionInfo = Enumerable.Range(1, 10).Select(n => "Mission " + n + ": take the cargo to the marker").ToArray();
        gm.Missions = new[] { mission1.transform, mission2.transform };
        gm.loc = Loc();
        gm.loseWind = Make("loseWind", canvas, active: false);
        // Here Shop puts a second ShopManager on the GameManager object. Since loadedLevel is 1
        // during this build, its shop button starts hidden.
        Shop(holder, canvas, gm.car);

        // The speed needle, compass, bars and refuel button are single objects that every truck's
        // stats share.
        Transform needle = Make("speedometer", canvas).transform;
        Transform compass = Make("compass", canvas).transform;
        Image hpBar = Ui<Image>("hpBar", canvas);
        Image fuelBar = Ui<Image>("fuelBar", canvas);
        GameObject refuel = Make("refuelButton", canvas, active: false);
        foreach (GameObject truck in gm.car)
        {
            carStatsBox stats = truck.GetComponent<carStatsBox>();
            RCCCarControllerV2 controller = truck.GetComponent<RCCCarControllerV2>();
            Transform wheels = Make("Wheels", truck.transform).transform;
            // Wheels come in the order FL, FR, RL, RR, so indices 2 and 3 are the rear wheels
            // handed to the controller below.
            stats.WheelBox = new[] { "FL", "FR", "RL", "RR" }.Select((n, w) => Wheel(n, wheels, controller, w)).ToArray();
            controller.RearLeftWheelCollider = stats.WheelBox[2].GetComponent<WheelCollider>();
            controller.RearRightWheelCollider = stats.WheelBox[3].GetComponent<WheelCollider>();
            // CamPos2 sits 6 units to the truck's right. Turning it -90° about y makes it face the
            // truck.
            stats.CamPos = new[] { Make("CamPos0", truck.transform, 0, 2.5f, 1).transform, Make("CamPos1", truck.transform, 0, 5, -10).transform, Make("CamPos2", truck.transform, 6, 2, 0).transform };
            stats.CamPos[2].localRotation = Quaternion.Euler(0, -90, 0);
            stats.iLookAtTarget = Make("iLookAtTarget", truck.transform, 0, 1).transform;
            stats.iLookAtTarget.gameObject.AddComponent<iLook>().target = mission1.transform;
            stats.arrow = needle;
            stats.arrowLook = compass;
            stats.hpBar = hpBar;
            stats.fuelBar = fuelBar;
            stats.ZapravB = refuel;
        }

        Trigger("fuel", "fuel", -30, 0);
        GameObject shop = Trigger("shop", "shop", 30, 0);
        shop.AddComponent<MeshRenderer>();
        ShopOnMap stand = shop.AddComponent<ShopOnMap>();
        stand.CarPos = Make("shopCarPos", shop.transform, 0, 0.5f).transform;
        stand.CamPos = Make("shopCamPos", shop.transform, 0, 3, 8).transform;
        Trigger("water", "Water", 0, -50);
        // The mud is untagged. Program.Touch recognises it by its name "mud".
        Trigger("mud", "Untagged", 0, 50);

        Make("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
        Make("minimap").AddComponent<TransformForPlayer>();
        Make("sign", null, 10, 2, 20).AddComponent<lookAtMe>();
        GameObject pivot = Make("pivot", null, 5, 0, 5);
        pivot.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "pivotMesh", vertices = new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 2), new Vector3(-1, 0, 0) } };
        pivot.AddComponent<RotatePivot180>();
    }

    static GameObject Trigger(string name, string tag, float x, float z)
    {
        GameObject trigger = Make(name, null, x, 0, z);
        trigger.tag = tag;
        // A Collider is what Program.Touch needs before it will treat an object as a trigger.
        trigger.AddComponent<Collider>();
        return trigger;
    }

    static MudChecker Wheel(string name, Transform wheels, RCCCarControllerV2 controller, int index)
    {
        // Even indices go left (x -1) and indices below 2 go to the front (z 2). For example, RL,
        // at index 2, lands at (-1, 0, -2) under the truck's Wheels object.
        GameObject wheel = Make(name, wheels, index % 2 == 0 ? -1 : 1, 0, index < 2 ? 2 : -2);
        wheel.AddComponent<WheelCollider>().radius = 0.5654788f;
        MudChecker checker = wheel.AddComponent<MudChecker>();
        checker.car = controller;
        checker.p1 = Make("mud1", wheel.transform).AddComponent<ParticleSystem>();
        checker.p2 = Make("mud2", wheel.transform).AddComponent<ParticleSystem>();
        if (index >= 2)
        {
            // Only the rear wheels, indices 2 and 3, get carBreakeSpeed.
            wheel.AddComponent<carBreakeSpeed>();
        }
        return checker;
    }
}

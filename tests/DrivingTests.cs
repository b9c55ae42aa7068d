/*
 * Plays the driving scene through the text commands that Game.Do sends and checks the truck,
 * dashboard, missions, fuel station, shop, mud, controls, pause and camera against fixed figures.
 * Each test first calls Game.Start, which clears PlayerPrefs and, in all but the first test,
 * clicks through to the driving scene. It then alternates batches of commands with assertions on
 * components found by type or objects found by name. Many expected values are exact floats, or
 * strings built by the stub Vector3.ToString. A change to a rate, price, level formula or rounding
 * will therefore show up here as a mismatch.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class DrivingTests
{
    [Fact]
    public void SceneStartsWithTheSelectedUpgradedTruck()
    {
        Start();
        // Prefs are written after Start has cleared them and the garage is loaded, so StartGame
        // reads them. Two bought cars, KRAZ (index 1) selected, accel level 2 and fuel level 1.
        PlayerPrefs.SetInt("BOUGHT_CARS", 2);
        PlayerPrefs.SetInt("idSelected", 1);
        PlayerPrefs.SetInt("KRAZ_ACCEL", 2);
        PlayerPrefs.SetInt("KRAZ_FUEL", 1);
        Do("click wtd.StartGame", "frames 1");
        // Only the selected truck of the three named ones is left in the scene.
        Assert.Equal(new[] { "KRAZ" }, new[] { "ZIL", "KRAZ", "URAL" }.Where(n => Go(n) != null));
        carStatsBox stats = Find<carStatsBox>();
        RCCCarControllerV2 controller = Find<RCCCarControllerV2>();
        // One tuple holds HP, fuel capacity, mass, top speed and torque, so a failure shows all
        // five values at once.
        Assert.Equal((150f, 123, 6000f, 55f, 2050f), (stats.HpCurrent, stats.FuelMax, stats.GetComponent<Rigidbody>().mass, controller.maxspeed, controller.engineTorque));
        Assert.Same(stats.transform, Find<RCCCarCamera>().playerCar);
        Assert.Equal(Find<GameManager>().missionInfo[0], Text("MissionInfo"));
        Assert.NotNull(Go("loc(Clone)"));
        // MissText must exist after 190 frames and be gone 20 frames later. This sets the window
        // in which the mission message is shown.
        Do("frames 190");
        Assert.NotNull(Go("MissText"));
        Do("frames 20");
        Assert.Null(Go("MissText"));
    }

    [Fact]
    public void DashboardFollowsFuelSpeedTargetAndHealth()
    {
        Start(driving: true);
        carStatsBox stats = Find<carStatsBox>();
        Do("frames 50");
        // No drive command has been given, yet the body has already gained forward (z) speed after
        // 50 frames.
        Assert.True(stats.GetComponent<Rigidbody>().velocity.z > 0);
        Do("drive 60", "frames 50");
        // Fuel is rounded to one decimal and the speedometer angle to whole degrees, so float
        // drift in the frame loop does not break the match.
        Assert.Equal((99.5f, 345f), (MathF.Round(stats.FuelCurrent, 1), MathF.Round(Go("speedometer").transform.eulerAngles.z)));
        stats.transform.position = new Vector3(200, 0.5f, 200);
        stats.HpCurrent = 25;
        Do("frames 2");
        // HP was set to 25 of 100, so the bar fill is 0.25. The fuel bar is expected to show
        // FuelCurrent over 100.
        Assert.Equal((90f, 0.25f, stats.FuelCurrent / 100), (MathF.Round(Go("compass").transform.eulerAngles.z), Fill("hpBar"), Fill("fuelBar")));
        Do("frames 1000", "drive 10", "frames 10");
        // 10 / 3.6 is about 2.7778, so the number after drive is checked as km/h against velocity
        // in units per second. The last argument compares to four decimals.
        Assert.Equal(10 / 3.6f, stats.GetComponent<Rigidbody>().velocity.magnitude, 4);
        stats.FuelCurrent = 0;
        Do("frames 1");
        Assert.NotNull(Go("loseWind"));
    }

    [Fact]
    public void FuelStationRefillsForMoney()
    {
        Start(driving: true);
        carStatsBox stats = Find<carStatsBox>();
        ShopManager shm = Find<ShopManager>();
        Do("enter fuel");
        // Fuel is set after entering the station, so the refuel has 90 units to add.
        stats.FuelCurrent = 10;
        Do("click carStatsBox.Zaprav");
        // Refilling from 10 to 100 took 1000 down to 800, a cost of 200.
        Assert.Equal((true, 100f, 800), (Go("refuelButton") != null, stats.FuelCurrent, shm.money));
        stats.FuelCurrent = 10;
        // The same 90-unit gap with 199 money is one short of the 200 paid above. Fuel and money
        // must stay as they are, and leaving removes the button.
        shm.money = 199;
        Do("click carStatsBox.Zaprav", "exit fuel");
        Assert.Equal((false, 10f, 199), (Go("refuelButton") != null, stats.FuelCurrent, shm.money));
    }

    [Fact]
    public void ShopOnTheMapStopsTheTruckForUpgrades()
    {
        Start(driving: true);
        RCCCarControllerV2 controller = Find<RCCCarControllerV2>();
        // The truck is moving before it reaches the shop, and the upgrade flow must stop it there.
        Do("drive 30", "frames 5", "enter shop");
        Assert.Equal((true, false), (Go("shopButton") != null, Go("shop").GetComponent<MeshRenderer>().enabled));
        Do("click ShopManager.Cam", "frames 1", "click ShopManager.UpgradeStat hp");
        // Positions are compared as rounded strings, since the truck is placed on shopCarPos and
        // only hundredths need to match.
        Assert.Equal(Go("shopCarPos").transform.position.ToString(), controller.transform.position.ToString());
        // Money 875 is the starting 1000 minus 125, the first HP upgrade price that the garage
        // tests also use.
        Assert.Equal((false, 180f, 875, 1), (controller.enabled, MathF.Round(Camera.main.transform.eulerAngles.y), Find<ShopManager>().money, Find<carStatsBox>().CarHpMaxLvl));
        Do("click GameManager.CamReset", "exit shop");
        // Resetting the camera and leaving the shop must bring back the controller, the follow
        // camera and the shop's mesh.
        Assert.Equal((true, true, false, true), (controller.enabled, Find<RCCCarCamera>().enabled, Go("shopButton") != null, Go("shop").GetComponent<MeshRenderer>().enabled));
    }

    [Fact]
    public void MissionsPayOnceAndSetTheNextTarget()
    {
        Start(driving: true);
        GameManager gm = Find<GameManager>();
        Do("enter Mission1", "frames 2");
        Transform next = gm.looker.GetComponent<iLook>().target;
        // Either target is accepted, so the next target may differ from run to run.
        Assert.Contains(next.name, new[] { "Target1", "Target2" });
        Assert.Same(next, Find<carStatsBox>().iLookAtTarget.GetComponent<iLook>().target);
        Assert.NotEqual(0, MathF.Round(Go("compass").transform.eulerAngles.z));
        // Money 1989 is 1000 plus 989 from the first mission, and it is saved to PlayerPrefs along
        // with the mission count.
        Assert.Equal((true, 1989, 1, 1), (next.gameObject.activeSelf, PlayerPrefs.GetInt("MONEY"), gm.missionNumber, PlayerPrefs.GetInt("MISSION_VALUE")));
        // Do joins the outputs of Program.Run. A second entry into Mission1 must answer with text
        // starting with "error", so the mission cannot pay twice.
        Assert.StartsWith("error", Do("enter Mission1"));
        Do("frames 250", "enter Mission2");
        // 2689 is 1989 plus 700 from the second mission. The next mission text and Target3 must
        // appear.
        Assert.Equal((2689, 2, gm.missionInfo[1], true), (Find<ShopManager>().money, gm.missionNumber, Text("MissionInfo"), Go("Target3") != null));
    }

    [Fact]
    public void WaterAndCrashesCostHealthAndLosingHappensOnce()
    {
        Start(driving: true);
        carStatsBox stats = Find<carStatsBox>();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured to count the loss message.
        Console.SetOut(log);
        Do("enter water", "frames 50", "exit water", "crash 20");
        // The water stay and a crash of 20 together take HP from 100 to 80, checked to two
        // decimals.
        Assert.Equal(80, stats.HpCurrent, 2);
        Do("crash 200", "frames 5", "crash 10");
        // The console is restored before the asserts.
        Console.SetOut(console);
        Assert.Equal((true, 0f), (Go("loseWind") != null, Time.timeScale));
        // The crash of 10 after the loss must not log "User Lose" a second time.
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("User Lose"));
    }

    [Fact]
    public void MudSinksTheWheelsAndSlowsTheTruck()
    {
        Start(driving: true);
        RCCCarControllerV2 controller = Find<RCCCarControllerV2>();
        WheelCollider rearLeft = controller.RearLeftWheelCollider;
        MudChecker wheel = rearLeft.GetComponent<MudChecker>();
        Do("drive 50", "enter mud");
        // In mud the wheel radius drops by 0.15, torque falls from 1500 to 1300, and top speed
        // becomes about 18.98 while the truck is still doing about 26.1.
        Assert.Equal((0.4154788f, 1300f, 18.98f, 26.1f), (rearLeft.radius, controller.engineTorque, MathF.Round(controller.maxspeed, 2), MathF.Round(controller.speed, 1)));
        Do("frames 5");
        // The mud particles scale with speed: start speed is speed / 2 and start size is speed /
        // 30.
        Assert.Equal((true, controller.speed / 2, controller.speed / 30), (wheel.p1.enableEmission, wheel.p2.startSpeed, wheel.p2.startSize));
        // Mud braking is brake × 1.25 / speed, so it grows as the truck slows.
        Assert.Equal(controller.brake * 1.25f / controller.speed, rearLeft.brakeTorque, 2);
        Do("drive 1", "frames 1");
        // After driving at 1, the rear right wheel has no brake torque.
        Assert.Equal(0, controller.RearRightWheelCollider.brakeTorque);
        Do("exit mud");
        // Leaving mud restores radius 0.5654788, torque 1500 and top speed 60, and stops the
        // particles.
        Assert.Equal((0.5654788f, 1500f, 60f, false), (rearLeft.radius, controller.engineTorque, controller.maxspeed, wheel.p1.enableEmission));
        controller.maxspeed = 12;
        Do("enter mud");
        // With top speed already at 12, entering mud must leave it at 10.
        Assert.Equal(10, controller.maxspeed);
    }

    [Fact]
    public void DrivingControlsChangeTheTruck()
    {
        Start(driving: true);
        RCCCarControllerV2 controller = Find<RCCCarControllerV2>();
        carStatsBox stats = Find<carStatsBox>();
        Rigidbody body = controller.GetComponent<Rigidbody>();
        Do("click GameManager.Low");
        // Low gear gives torque 4500, top speed 10 and mass 2000.
        Assert.Equal((4500f, 10f, 10, 2000f), (controller.engineTorque, controller.maxspeed, stats.maxSpeed, body.mass));
        Do("enter mud", "frames 1", "click GameManager.Low");
        // A second Low press, made in mud, gives back the mud torque and top speed and a stats top
        // speed of 60, while mass becomes 4000.
        Assert.Equal((1300f, 18.98f, 60, 4000f), (controller.engineTorque, MathF.Round(controller.maxspeed, 2), stats.maxSpeed, body.mass));
        Do("click GameManager.Diff");
        // Diff adds 500 to the mud torque of 1300.
        Assert.Equal(1800, controller.engineTorque);
        Do("click GameManager.Diff", "click GameManager.Brake", "click GameManager.AnitiBrake");
        // A second Diff removes the 500 again. The rear brake torques are read after AnitiBrake
        // and must add up to 0.
        Assert.Equal((1300f, 4000f, 0f), (controller.engineTorque, controller.brake, controller.RearLeftWheelCollider.brakeTorque + controller.RearRightWheelCollider.brakeTorque));
        controller.transform.position = new Vector3(40, 3, 40);
        controller.transform.eulerAngles = new Vector3(30, 90, 10);
        Do("key Z", "frames 1");
        // Z lifts the truck by 1 and clears pitch and roll, keeping the yaw of 90.
        Assert.Equal("(40, 4, 40) (0, 90, 0)", controller.transform.position + " " + controller.transform.eulerAngles);
        Do("click GameManager.BackCar");
        Assert.Equal(Go("startPos").transform.position, controller.transform.position);
        stats.HpCurrent = stats.FuelCurrent = 5;
        Do("click GameManager.resetHP");
        // resetHP sets both HP and fuel back to 100.
        Assert.Equal((100f, 100f), (stats.HpCurrent, stats.FuelCurrent));
    }

    [Fact]
    public void PauseReplayAndMenu()
    {
        Start(driving: true);
        carStatsBox stats = Find<carStatsBox>();
        float shown = Find<missTextInv>().time;
        // Fuel and the mission message timer must not change while paused at Pause 0.
        Do("drive 60", "click GameManager.Pause 0", "frames 50");
        Assert.Equal((100f, shown), (stats.FuelCurrent, Find<missTextInv>().time));
        Do("click GameManager.Pause 1", "frames 50");
        Assert.True(stats.FuelCurrent < 100);
        Do("enter Mission1", "click GameManager.Pause 0", "click GameManager.Replay");
        // Replay reloads level 1 with time running, and the 989 from Mission1 is lost: money is
        // 1000 and MISSION_VALUE is 0.
        Assert.Equal((1, 1f, 1000, 0), (Application.loadedLevel, Time.timeScale, Find<ShopManager>().money, PlayerPrefs.GetInt("MISSION_VALUE")));
        Do("frames 1", "enter Mission1", "click GameManager.Pause 0", "click GameManager.Menu", "frames 1");
        // Leaving through Menu keeps the Mission1 reward, so money stays 1989.
        Assert.Equal((0, 1f, 1989), (Application.loadedLevel, Time.timeScale, Find<ShopManager>().money));
    }

    [Fact]
    public void CameraCyclesThroughTheTrucksCameraPoints()
    {
        Start(driving: true);
        Transform cam = Camera.main.transform;
        Transform[] points = Find<carStatsBox>().CamPos;
        Do("click GameManager.CamChanger", "drive 36", "frames 50");
        // The first press parents the camera to point 0 and switches off the follow camera.
        // Driving at 36 for 50 frames moves that point to z ≈ 11.
        Assert.Equal((points[0], false, 11f), (cam.parent, Find<RCCCarCamera>().enabled, MathF.Round(points[0].position.z)));
        Assert.Equal(points[0].position.ToString(), cam.position.ToString());
        Do("click GameManager.CamChanger", "click GameManager.CamChanger");
        // Two more presses step from point 0 to point 2.
        Assert.Same(points[2], cam.parent);
        Do("click GameManager.CamChanger");
        // The fourth press detaches the camera and turns the follow camera back on.
        Assert.Equal((null, true), (cam.parent, Find<RCCCarCamera>().enabled));
        Do("click GameManager.CamChanger", "click GameManager.CamReset");
        // CamReset after a fifth press must give the same state as the fourth press.
        Assert.Equal((null, true), (cam.parent, Find<RCCCarCamera>().enabled));
    }

    [Fact]
    public void HelpersFollowTheTruckAndTheCamera()
    {
        Start(driving: true);
        Transform truck = Find<carStatsBox>().transform;
        // A yaw of 30 makes the minimap check below depend on the truck's turn.
        truck.eulerAngles = new Vector3(0, 30, 0);
        Do("drive 20", "frames 10");
        Assert.Equal(Find<LODcam>().lodDistances, Camera.main.layerCullDistances);
        Transform sign = Go("sign").transform;
        Vector3 toCamera = Camera.main.transform.position - sign.position;
        // The sign's forward must equal the unit vector from the sign to the camera.
        Assert.Equal((toCamera / toCamera.magnitude).ToString(), sign.forward.ToString());
        Transform looker = Go("looker").transform;
        // The looker sits on the truck and faces Mission1, checked against LookRotation of the
        // same offset.
        Assert.Equal(truck.position + " " + Quaternion.LookRotation(Go("Mission1").transform.position - looker.position).eulerAngles, looker.position + " " + looker.eulerAngles);
        Transform minimap = Go("minimap").transform;
        // The minimap is 650 above the truck, with yaw 210, which is the truck's 30 plus 180.
        Assert.Equal((truck.position + Vector3.up * 650) + " (0, 210, 0)", minimap.position + " " + minimap.eulerAngles);
        // The " Instance" suffix shows that the stub's MeshFilter.mesh was read, which swaps in a
        // copy.
        Assert.Equal("(-1, 0, 0) (0, 1, -2) (1, 0, 0) pivotMesh Instance", Go("pivot").GetComponent<MeshFilter>().sharedMesh + " " + Go("pivot").GetComponent<MeshFilter>().sharedMesh.name);
    }
}

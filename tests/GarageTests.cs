/*
 * Checks the garage: the start menu, browsing the three trucks, buying, locking, stat upgrades and
 * saving. Most tests call Game.Start and then click shop buttons through Game.Do. The last test
 * also runs the program as separate dotnet processes sharing a temporary folder, so progress has
 * to survive from one process to the next.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class GarageTests
{
    [Fact]
    public void MenuRestartsTimeAndStartsTheDrivingScene()
    {
        // Time is stopped beforehand so the test can show that starting the garage sets it back to
        // 1.
        Time.timeScale = 0;
        PlayerPrefs.DeleteAll();
        Program.Start();
        Do("frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Go("loc(Clone)"));
        Do("click wtd.StartGame");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void BrowsingShowsOneTruckWithItsPricesAndLabels()
    {
        Start();
        Assert.Equal(new[] { "BOUGHT", "SELECTED", "1000" }, new[] { Text("carCost"), Text("buttonShopText"), Text("moneyText") });
        Do("click ShopManager.selectCar 1", "frames 1");
        Assert.Equal(new[] { "KRAZ", "carImage1" }, new[] { "ZIL", "KRAZ", "URAL", "carImage0", "carImage1", "carImage2" }.Where(n => Go(n) != null));
        // These are KRAZ's price and its four upgrade prices.
        Assert.Equal(new[] { "COST : 1000", "BUY CAR", "250", "350", "200", "300" }, new[] { "carCost", "buttonShopText", "hpCount", "fuelCount", "accelCount", "mobilityCount" }.Select(Text));
        Assert.Null(Go("LOCK"));
        // URAL's fuel level is set to 3. The fuel bar then shows 3 / 10 = 0.3, and URAL reads
        // LOCKED.
        Find<ShopManager>().carStats[2].CarFuelMaxLvl = 3;
        Do("click ShopManager.selectCar 1", "frames 1");
        Assert.Equal("LOCKED", Text("carCost"));
        Assert.NotNull(Go("LOCK"));
        Assert.Equal(0.3f, Fill("barFuel"), 3);
        // A third step from ZIL goes past URAL and wraps back to ZIL. Going back one from ZIL
        // gives URAL.
        Do("click ShopManager.selectCar 1");
        Assert.NotNull(Go("ZIL"));
        Do("click ShopManager.selectCar -1");
        Assert.NotNull(Go("URAL"));
        Assert.NotNull(Go("carImage2"));
    }

    [Fact]
    public void BuyingTheNextTruckTakesItsPriceAndSelectsIt()
    {
        Start();
        ShopManager shm = Find<ShopManager>();
        shm.money = 999;
        // KRAZ costs 1000, so 999 is one short and nothing changes.
        Do("click ShopManager.selectCar 1", "click ShopManager.BuyCar");
        Assert.Equal((999, false, 0), (shm.money, shm.carBox[1].bought, shm.idStartCar));
        shm.money = 1000;
        Do("click ShopManager.BuyCar", "frames 1");
        Assert.Equal((0, true, 1), (shm.money, shm.carBox[1].bought, shm.idStartCar));
        Assert.Equal(new[] { "BOUGHT", "SELECTED", "0" }, new[] { Text("carCost"), Text("buttonShopText"), Text("moneyText") });
        Do("click ShopManager.selectCar -1", "frames 1");
        Assert.Equal("SELECT", Text("buttonShopText"));
        // Pressing BuyCar on a truck already bought selects it at no cost.
        Do("click ShopManager.BuyCar");
        Assert.Equal(0, shm.idStartCar);
    }

    [Fact]
    public void LockedTruckCannotBeBoughtOrSelected()
    {
        Start();
        ShopManager shm = Find<ShopManager>();
        shm.money = 5000;
        // Two steps reach URAL, which stays locked with 5000 available.
        Do("click ShopManager.selectCar 1", "click ShopManager.selectCar 1", "click ShopManager.BuyCar", "frames 1");
        Assert.Equal((5000, false, 0), (shm.money, shm.carBox[2].bought, shm.idStartCar));
        Assert.Equal(new[] { "LOCKED", "BUY CAR" }, new[] { Text("carCost"), Text("buttonShopText") });
        Assert.Equal(0, PlayerPrefs.GetInt("BOUGHT_CARS"));
    }

    [Fact]
    public void UpgradesTakeThePriceAndRaiseTheStatsUpToTen()
    {
        Start();
        ShopManager shm = Find<ShopManager>();
        carStatsBox zil = shm.carStats[0];
        RCCCarControllerV2 controller = zil.GetComponent<RCCCarControllerV2>();
        Do("click ShopManager.UpgradeStat hp", "click ShopManager.UpgradeStat fuel", "click ShopManager.UpgradeStat accel", "click ShopManager.UpgradeStat mobility");
        // The four first-level prices are 125, 175, 100 and 150, which leaves 450.
        Assert.Equal(1000 - 125 - 175 - 100 - 150, shm.money);
        Assert.Equal((1, 1, 1, 1), (zil.CarHpMaxLvl, zil.CarFuelMaxLvl, zil.CarAccelLvl, zil.CarMobilityLvl));
        // One level each gives HP and fuel capacities of 103, torque 1525 and steering 30.5.
        Assert.Equal((103, 103, 1525f, 30.5f), (zil.HpMax, zil.FuelMax, controller.engineTorque, controller.defSteerAngle));
        zil.CarHpMaxLvl = 10;
        // HP at level 10 is refused, and the unknown stat "speed" does nothing, so money stays
        // 450.
        Do("click ShopManager.UpgradeStat hp", "click ShopManager.UpgradeStat speed");
        Assert.Equal((450, 10), (shm.money, zil.CarHpMaxLvl));
        shm.money = 149;
        // Mobility costs 150, so 149 is one short.
        Do("click ShopManager.UpgradeStat mobility");
        Assert.Equal((149, 1), (shm.money, zil.CarMobilityLvl));
        shm.money = 1000;
        // KRAZ has not been bought, so its upgrade is refused.
        Do("click ShopManager.selectCar 1", "click ShopManager.UpgradeStat hp");
        Assert.Equal((1000, 0), (shm.money, shm.carStats[1].CarHpMaxLvl));
    }

    [Fact]
    public void ProgressComesBackInTheDrivingSceneAndAtTheNextStart()
    {
        Start();
        ShopManager shm = Find<ShopManager>();
        shm.money = 2000;
        Do("click ShopManager.UpgradeStat hp", "click ShopManager.selectCar 1", "click ShopManager.BuyCar", "click ShopManager.selectCar 1", "click ShopManager.shopExit");
        Assert.Equal(1, shm.id);
        Do("click wtd.StartGame", "frames 1");
        shm = Find<ShopManager>();
        // 875 is 2000 minus 125 for HP and 1000 for KRAZ.
        Assert.Equal((1, 875, true, 1), (Find<GameManager>().idCar, shm.money, shm.carBox[1].bought, shm.carStats[0].CarHpMaxLvl));
        Assert.NotNull(Go("KRAZ"));

        string dir = Directory.CreateTempSubdirectory().FullName;
        // A new folder has no save, so the first run starts at 1000.
        Assert.Contains("money=1000", Play(dir, "show Menu"));
        Play(dir, "click ShopManager.UpgradeStat hp\nclick ShopManager.shopExit");
        // 875 and HP level 1 came from the run before, so the save is kept in the working folder.
        string next = Play(dir, "show Menu\nshow ZIL");
        Assert.Contains("money=875", next);
        Assert.Contains("CarHpMaxLvl=1", next);
    }

    // Runs the start program in dir with the given input.
    static string Play(string dir, string input)
    {
        // Starts the test assembly under dotnet, so its Program runs, with both standard streams
        // piped.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process program = Process.Start(start);
        program.StandardInput.Write(input);
        // Closing input lets the program reach the end of its commands.
        program.StandardInput.Close();
        // Output is read to the end before waiting, so a full pipe cannot stall the child.
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return output;
    }
}

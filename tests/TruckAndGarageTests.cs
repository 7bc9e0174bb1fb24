// Truck condition, lose and restart, garage, upgrades, speed limit,
// traffic, day and night, headlights, pause/save/menu. A new game starts in Denver with 1500 cash.
using System.Linq;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Misc;
using Assets.Source.Traffic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts with NewGame, steers the game only through script commands given to Run and
/// through button clicks, then reads the game's singletons and the text that Shown returns. Shown
/// gives null for an element that is not on screen, which the lose and pause checks rely on.
/// </summary>
public class TruckAndGarageTests : GameTest
{
    static DataContainer Data => DataContainer.instance;
    static TruckConditionMaster Condition => TruckConditionMaster.instance;
    static RCCCarControllerV2 Controller => GameMaster.instance.playerCar.GetComponent<RCCCarControllerV2>();
    /// <summary>
    /// The first car of the traffic pool, which the traffic tests expect to be the car the first
    /// spawn activates.
    /// </summary>
    static GameObject Car => TrafficManager.instance.carPool[0];
    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false both for a missing object and for
    /// one that is hidden.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// One flag per entry of the truck's Lights list, in list order, so a headlight test compares
    /// the whole mode pattern in one assert.
    /// </summary>
    static bool[] HeadLights() => GameMaster.instance.playerCar.GetComponent<Lights>().lights.Select(l => l.activeSelf).ToArray();
    /// <summary>
    /// Each name becomes a "call &lt;name&gt; OnPointerClick" command, and all of them run as one
    /// Run batch in the given order, so later clicks see the screens opened by earlier ones.
    /// </summary>
    void Click(params string[] buttons) => Run(buttons.Select(b => "call " + b + " OnPointerClick").ToArray());

    [Fact]
    public void TruckCondition()
    {
        NewGame();
        // Crash 30 on a new truck leaves 70 health, shown as a fill of 0.70. The 8 s of driving
        // before it burn fuel down to a 0.99 bar.
        Run("wait 8", "call TruckConditionMaster Crash 30", "wait 0.02");
        Assert.Equal("0.99", Shown("FuelBar fill"));
        Assert.Equal("0.70", Shown("HealthBar fill"));
        Run("enter GasStationDenver");
        Assert.Equal("REFUEL", Shown("RefillText"));
        // With fuel set to 50, cash is 0 after this refill, and the label hides as soon as the
        // refill starts.
        Run("set TruckConditionMaster fuelCurrent 50");
        Click("RefillLabel");
        Assert.Equal(0, Data.userCash);
        Assert.False(Active("RefillLabel"));
        // Fuel rises over time instead of jumping. It gains about 5 units in the first 0.3 s, and
        // by 3.3 s it is within 0.5 of fuelMax.
        Run("wait 0.3");
        Assert.InRange(Condition.fuelCurrent, 54.9f, 55);
        Run("wait 3");
        Assert.True(Condition.fuelCurrent > Condition.fuelMax - 0.5f);
    }

    [Fact]
    public void CrashCostsCargoDamageOnlyInAMission()
    {
        NewGame();
        // Outside a mission, Crash 10 costs 10 health (100 to 90) and no cash. The 1.1 s wait lets
        // the next crash count. In the mission below, two crashes 0.02 s apart cost only 10 health
        // and one cargo charge (1500 - 200 = 1300), so a crash that closely follows another is
        // ignored.
        Run("call TruckConditionMaster Crash 10", "wait 1.1");
        Assert.Equal(1500, Data.userCash);
        Assert.Equal(90, Condition.healthCurrent);
        Run("enter MissionPointDenver1", "call MissionButton1 OnPointerClick", "call TruckConditionMaster Crash 10", "wait 0.02", "call TruckConditionMaster Crash 10");
        Assert.Equal(1300, Data.userCash);
        Assert.Equal(80, Condition.healthCurrent);
        Assert.Equal("CARGO DAMAGE", Shown("PopupMessage"));
        Assert.Equal("200", Shown("PopupMoney"));
    }

    [Fact]
    public void StationsRefuseWhenFullOrShortOfCash()
    {
        NewGame();
        // At full health the repair click charges nothing.
        Run("enter RepairStationDenver");
        Click("RepairLabel");
        Assert.Equal(1500, Data.userCash);
        Run("wait 1", "enter GasStationDenver");
        Click("RefillLabel");
        Run("wait 1");
        // Cash ends at 0, health stays at the 50 that Crash 50 left, and fuel stays below 50. With
        // no cash, neither station gives anything.
        Run("set TruckConditionMaster fuelCurrent 50", "call TruckConditionMaster Crash 50", "enter RepairStationDenver", "enter GasStationDenver");
        Click("RepairLabel", "RefillLabel");
        Run("wait 1");
        Assert.Equal(0, Data.userCash);
        Assert.Equal(50, Condition.healthCurrent);
        Assert.True(Condition.fuelCurrent < 50);
    }

    [Fact]
    public void LoseAndRestart()
    {
        NewGame();
        Run("wait 1", "enter GasStationDenver");
        Click("RefillLabel");
        // Fuel below zero ends the game and stops time with timeScale 0. The refill before it
        // spends cash, so seeing 1500 after Restart shows that cash is reset, and fuel is reset to
        // 105.
        Run("set TruckConditionMaster fuelCurrent -1", "wait 0.1");
        Assert.Equal("GAME OVER", Shown("LoseScreenTitle"));
        Assert.Equal(0f, Time.timeScale);
        Click("RestartButton");
        Run("wait 0.1");
        Assert.Null(Shown("LoseScreenTitle"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1500, Data.userCash);
        Assert.Equal(105, Condition.fuelCurrent, 0);
    }

    [Fact]
    public void HealthOrCashBelowZeroLoses()
    {
        NewGame();
        // Health reaching exactly 0 is not a loss; the extra Crash 1 that takes it to -1 is. After
        // the restart, the refill leaves less than 200 cash. In a mission, one crash's 200 cargo
        // charge then pushes cash below zero, which loses while health is still 99.
        Run("call TruckConditionMaster Crash 100", "wait 1.1");
        Assert.Null(Shown("LoseScreenTitle"));
        Run("call TruckConditionMaster Crash 1", "wait 0.02");
        Assert.Equal("GAME OVER", Shown("LoseScreenTitle"));
        Click("RestartButton");
        Run("wait 1", "enter GasStationDenver");
        Click("RefillLabel");
        Run("enter MissionPointDenver1", "call MissionButton1 OnPointerClick", "wait 0.1");
        Assert.Null(Shown("LoseScreenTitle"));
        Run("call TruckConditionMaster Crash 1", "wait 0.02");
        Assert.Equal("GAME OVER", Shown("LoseScreenTitle"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Garage()
    {
        NewGame();
        // Crash 30 leaves 70 health, yet the garage shows HEALTH: 100, the truck's listed stat
        // rather than its current condition. Opening the garage moves the main camera to (3000, 4,
        // -3012).
        Run("call TruckConditionMaster Crash 30");
        Click("PauseButton", "SaveButton", "GarageButton");
        Assert.True(Vector3.Distance(new Vector3(3000, 4, -3012), Camera.main.transform.position) < 0.01f);
        Assert.Equal("HEALTH: 100", Shown("TruckHealthText"));
        // The second truck costs 1000, so buying it from 1500 leaves 500. Go swaps in a Truck2
        // clone with its speed of 120 and its health from trucksData[1], sets time running again
        // and closes the panel.
        Click("NextTruckButton");
        Assert.Equal("SPEED: 120", Shown("TruckSpeedText"));
        Assert.Equal("1000", Shown("BuyPriceText"));
        Click("BuyButton");
        Assert.Equal(500, Data.userCash);
        Click("GoButton");
        Run("wait 0.1");
        Assert.Equal("Truck2(Clone)", GameMaster.instance.playerCar.name);
        Assert.Equal(120, Controller.maxspeed);
        Assert.Equal(Data.trucksData[1].health, Condition.healthCurrent);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("GaragePanel"));
        // Boot reloads from the save, and the chosen truck index 1 is still there.
        Boot();
        Assert.Equal(1, Data.lastTruck);
    }

    [Fact]
    public void TruckListWrapsBothWaysAndALockedTruckNeedsTheCash()
    {
        NewGame();
        // Prev from the first truck wraps to the last one (health 200, price 20000). Its Buy
        // button is disabled, and calling BuyTruck directly is refused as well: no cash is taken
        // and the truck stays locked. Go is hidden for a locked truck. Next from the last truck
        // wraps back to the first.
        Click("PauseButton", "GarageButton", "PrevTruckButton");
        Assert.Equal("HEALTH: 200", Shown("TruckHealthText"));
        Assert.Equal("20000", Shown("BuyPriceText"));
        Assert.False(GameObject.Find("BuyButton").GetComponent<Button>().interactable);
        Run("call GarageMaster BuyTruck");
        Assert.Equal(1500, Data.userCash);
        Assert.False(Data.trucksData[2].isUnlocked);
        Assert.False(Active("GoButton"));
        Click("NextTruckButton");
        Assert.Equal("HEALTH: 100", Shown("TruckHealthText"));
        Assert.True(Active("GoButton"));
    }

    [Fact]
    public void ChosenTruckKeepsTheControlsAndTheMissionTrailer()
    {
        NewGame();
        Run("enter MissionPointDenver1", "call MissionButton1 OnPointerClick");
        // The truck is changed while a mission runs. The new truck gets a trailer carrying the
        // mission's cargo type and keeps steering wheel control.
        Click("PauseButton", "GarageButton", "NextTruckButton", "BuyButton", "GoButton");
        Run("wait 0.1");
        string cargo = Data.missions[0].cargoType;
        Assert.Contains(GameMaster.instance.playerCar.GetComponentsInChildren<TrailerMaster>(), t => t.cargoTypes.Contains(cargo));
        Assert.True(Controller.steeringWheelControl);
    }

    [Fact]
    public void Upgrades()
    {
        NewGame();
        // The level 1 fuel upgrade costs 1000. After it the level is 2, the next price is 2000,
        // and fuelMax is 110 instead of the base 105. Boot shows the level is stored in
        // trucksData[0].
        Click("PauseButton", "GarageButton");
        Assert.Equal("LEVEL 1", Shown("FuelLevelText"));
        Assert.Equal("1000", Shown("FuelPriceText"));
        Click("FuelUpgradeButton");
        Assert.Equal(500, Data.userCash);
        Assert.Equal("LEVEL 2", Shown("FuelLevelText"));
        Assert.Equal("2000", Shown("FuelPriceText"));
        Assert.Equal(110, Condition.fuelMax, 3);
        Boot();
        Assert.Equal(2, Data.trucksData[0].upgData.fuel);
    }

    [Fact]
    public void UpgradeNeedsTheCashAndShowsMaxAtTheTop()
    {
        NewGame();
        // The first capacity upgrade takes 1000 of the 1500. The second click finds only 500 and
        // is refused, so the level stays at 2.
        Click("PauseButton", "GarageButton", "CapacityUpgradeButton", "CapacityUpgradeButton");
        Assert.Equal(500, Data.userCash);
        Assert.Equal("LEVEL 2", Shown("CapacityLevelText"));
        Data.userCash = 14000; // what five deliveries would earn
        Run("call GaragePanel UpdateInfo");
        // Four buys from level 2 use the 14000 down to the last unit. At the top the level reads
        // MAX, and both the upgrade button and the price text are hidden.
        Click("CapacityUpgradeButton", "CapacityUpgradeButton", "CapacityUpgradeButton", "CapacityUpgradeButton");
        Assert.Equal(0, Data.userCash);
        Assert.Equal("MAX", Shown("CapacityLevelText"));
        Assert.False(Active("CapacityUpgradeButton"));
        Assert.Null(Shown("CapacityPriceText"));
    }

    [Fact]
    public void UpgradeIsBoughtForTheTruckTheGarageShows()
    {
        NewGame();
        // The upgrade goes to truck 1, the one shown in the garage, even though truck 0 is still
        // being driven and truck 1 was never bought.
        Click("PauseButton", "GarageButton", "NextTruckButton", "FuelUpgradeButton");
        Assert.Equal(2, Data.trucksData[1].upgData.fuel);
        Assert.Equal(1, Data.trucksData[0].upgData.fuel);
        Assert.Equal("LEVEL 2", Shown("FuelLevelText"));
    }

    [Fact]
    public void SpeedLimit()
    {
        NewGame();
        // Speed 61 inside the zone runs the warning timer. After 5 s the fill is 0.50 and the
        // warning sound plays, so the ticket comes at 10 s and costs 200 (1500 to 1300).
        Run("enter SpeedLimitZone", "set player speed 61", "wait 5");
        Assert.Equal("0.50", Shown("SpeedLimitFill fill"));
        Assert.True(GameObject.Find("SpeedLimit").GetComponent<AudioSource>().isPlaying);
        Run("wait 5.1");
        Assert.Equal("SPEEDING TICKET", Shown("PopupMessage"));
        Assert.Equal(1300, Data.userCash);
    }

    [Fact]
    public void SlowingDownStartsTheTimerAgainAndTrafficTakesHighwaySpeedOutside()
    {
        NewGame();
        // Dropping to 60 for 1 s sets the fill back to 0.00. If the timer had only paused, 5 s
        // plus the next 6 s at 70 would pass 10 s and bring a ticket. Cash staying at 1500 shows
        // the timer restarted.
        Run("enter SpeedLimitZone", "set player speed 70", "wait 5", "set player speed 60", "wait 1");
        Assert.Equal("0.00", Shown("SpeedLimitFill fill"));
        Run("set player speed 70", "wait 6");
        Assert.Equal(1500, Data.userCash);
        // Inside the zone, traffic uses a collider radius of 150 and a car speed of 10. Leaving
        // the zone hides the limit sign and sets these to 250 and 20.
        Assert.Equal(150, TrafficManager.instance.trafficCollider.radius);
        Assert.Equal(10, Car.GetComponent<AI>().speed);
        Run("exit SpeedLimitZone");
        Assert.False(Active("SpeedLimit"));
        Assert.Equal(250, TrafficManager.instance.trafficCollider.radius);
        Assert.Equal(20, Car.GetComponent<AI>().speed);
    }

    [Fact]
    public void Traffic()
    {
        NewGame();
        // After 2.1 s, entering this node's traffic sphere spawns the first pool car at (5, 2,
        // 202). With the truck moved aside to (20, 0, 220), within 1 s the car's current node
        // becomes RoadTile1FrontRightOut and it moves past z 208.
        Run("wait 2.1", "enter TrafficSphere RoadTile1RearRightOut");
        Assert.True(Car.activeSelf);
        Assert.Equal(new Vector3(5, 2, 202), Car.transform.position);
        Run("move 20 0 220", "wait 1");
        Assert.Equal("RoadTile1FrontRightOut", Car.GetComponent<AI>().curNode.name);
        Assert.True(Car.transform.position.z > 208, "car at " + Car.transform.position);
    }

    [Fact]
    public void CarsSpawnFarOffStopForTheTruckAndGoBackToThePoolWhenFar()
    {
        NewGame();
        // With the truck at (5, 0, 150), near the spawn point, no car is spawned. Moved to (60, 0,
        // 40), the car appears within 0.02 s. With the truck at (5, 0, 212) in its lane, the car
        // keeps its z. Once the truck moves to x 40 the car drives on, and with the truck at z
        // -500 the car goes back to the pool.
        Run("move 5 0 150", "wait 2.1", "enter TrafficSphere RoadTile1RearRightOut");
        Assert.False(Car.activeSelf);
        Run("move 60 0 40", "wait 0.02");
        Assert.True(Car.activeSelf);
        float z = Car.transform.position.z;
        Run("move 5 0 212", "wait 1");
        Assert.Equal(z, Car.transform.position.z);
        Run("move 40 0 230", "wait 3");
        Assert.True(Car.transform.position.z > 205, "car at " + Car.transform.position);
        Run("move 60 0 -500", "wait 0.1");
        Assert.False(Car.activeSelf);
    }

    [Fact]
    public void CarsHiddenForTheirHeightLeaveRoomForNewOnes()
    {
        NewGame();
        // After 6.1 s with the truck at z 350, every car in the pool is out. Lifting the truck 20
        // up hides all of them, and back on the ground new ones spawn within 3.1 s.
        Run("move 5 0 350", "wait 2.1", "enter TrafficSphere RoadTile1RearRightOut", "wait 6.1");
        Assert.All(TrafficManager.instance.carPool, car => Assert.True(car.activeSelf));
        Run("move 5 20 350", "wait 0.1");
        Assert.DoesNotContain(TrafficManager.instance.carPool, car => car.activeSelf);
        Run("move 5 0 350", "wait 3.1");
        Assert.Contains(TrafficManager.instance.carPool, car => car.activeSelf);
    }

    [Fact]
    public void ACarPooledWhileItWaitsToDriveOnDrivesOnWhenUsedAgain()
    {
        NewGame();
        // The car is pooled while stopped behind the truck at z 212. When it is used again and
        // stops behind the truck at z 240, moving the truck aside must let it advance more than 5
        // along z.
        Run("wait 2.1", "enter TrafficSphere RoadTile1RearRightOut", "move 5 0 212", "wait 0.5", "move 40 0 230", "wait 0.1", "move 60 0 -500", "wait 0.1");
        Assert.False(Car.activeSelf);
        Run("move 60 0 40", "wait 3", "move 5 0 240", "wait 3");
        float z = Car.transform.position.z;
        Run("move 40 0 240", "wait 3");
        Assert.True(Car.transform.position.z > z + 5, "car at " + Car.transform.position + ", stopped at " + z);
    }

    [Fact]
    public void ACarWaitsAtAnActionNodeAndOneBehindAStoppedCarStops()
    {
        NewGame();
        // The car's current node is made an action node and the car is placed on it. With the
        // truck moved away to z 1150, the car's speed is 0 after 2.5 s. A second pool car placed
        // 10 m behind it, facing the same way and heading for the same node, stops within 0.02 s.
        Run("wait 2.1", "enter TrafficSphere RoadTile1RearRightOut", "move 60 0 250", "wait 1");
        AI ai = Car.GetComponent<AI>(), follower = TrafficManager.instance.carPool[1].GetComponent<AI>();
        ai.curNode.GetComponent<Waypoint>().actionNode = true;
        Car.transform.position = ai.curNode.transform.position;
        Run("move 60 0 1150", "wait 2.5");
        Assert.Equal(0, ai.speed);

        follower.transform.position = Car.transform.position - 10 * Car.transform.forward;
        follower.transform.rotation = Car.transform.rotation;
        follower.curNode = ai.curNode;
        follower.gameObject.SetActive(true);
        Run("wait 0.02");
        Assert.Equal(0, follower.speed);
    }

    [Fact]
    public void ACarTurnsBackAtANodeThatLeadsNowhere()
    {
        NewGame();
        // With no possible nodes after its current one, within 0.02 s the car takes the node it
        // came from as its current node.
        Run("wait 2.1", "enter TrafficSphere RoadTile1RearRightOut", "move 60 0 250", "wait 1");
        AI ai = Car.GetComponent<AI>();
        GameObject back = ai.preNode;
        ai.curNode.GetComponent<Waypoint>().possibleNodes = new GameObject[0];
        Car.transform.position = ai.curNode.transform.position;
        Run("move 60 0 1150", "wait 0.02");
        Assert.Equal(back, ai.curNode);
    }

    [Fact]
    public void DayAndNight()
    {
        NewGame();
        DayNight dayNight = GameMaster.instance.dayNightCont;
        // Assert.Equal with a digit count rounds both values, so 0.9 at two places accepts about
        // 0.895 to 0.905. Fog, ambient sky and skybox tint all carry the colour 90% of the way
        // from nightCol to dayCol, compared in the form Color.ToString prints.
        Run("wait 30");
        Assert.Equal(0.9f, dayNight.GetComponent<Light>().intensity, 2);
        string dusk = Color.Lerp(dayNight.nightCol, dayNight.dayCol, 0.9f).ToString();
        Assert.Equal(dusk, RenderSettings.fogColor.ToString());
        Assert.Equal(dusk, RenderSettings.ambientSkyColor.ToString());
        Assert.Equal(dusk, dayNight.skyBox.GetColor("_Tint").ToString());
        // With colorTimer set to 1 and 3 s run, the expected intensity is 2/300, about 0.0067, so
        // the actual value must round to 0.007 at three places.
        Run("set DayNight colorTimer 1", "wait 3");
        Assert.Equal(2 / 300f, dayNight.GetComponent<Light>().intensity, 3);
    }

    [Fact]
    public void DayTimeSavedAndRestored()
    {
        NewGame();
        // The timer is saved with the game and keeps counting after Load; 10 s after loading it
        // reads between 189 and 191.
        Run("wait 100");
        Click("PauseButton", "SaveButton", "MenuButton");
        Run("wait 0.1");
        Click("LoadButton");
        Run("wait 10");
        Assert.InRange(GameMaster.instance.dayNightCont.colorTimer, 189, 191);
    }

    [Fact]
    public void Headlights()
    {
        NewGame();
        // The first mode lights only the first light. One click moves to the second mode and swaps
        // indicator image 1 for image 2.
        Assert.Equal(new[] { true, false, false }, HeadLights());
        Click("LightMaster");
        Assert.Equal(new[] { false, true, false }, HeadLights());
        Assert.True(Active("LightImage2"));
        Assert.False(Active("LightImage1"));
    }

    [Fact]
    public void LightModesWrapRound()
    {
        NewGame();
        // Three clicks pass through all three modes and wrap back to the first.
        Click("LightMaster", "LightMaster", "LightMaster");
        Assert.Equal(new[] { true, false, false }, HeadLights());
        Assert.True(Active("LightImage1"));
    }

    [Fact]
    public void ATruckChangeGoesBackToTheFirstMode()
    {
        NewGame();
        // Go without choosing another truck still counts as a truck change: the lights return to
        // the first mode and its image.
        Click("LightMaster", "LightMaster", "PauseButton", "GarageButton", "GoButton");
        Assert.Equal(new[] { true, false, false }, HeadLights());
        Assert.True(Active("LightImage1"));
        Assert.False(Active("LightImage3"));
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheHud()
    {
        NewGame();
        // Pause sets timeScale to 0 and hides the money text. Fuel stays the same over a second of
        // waiting, so fuel use follows scaled time. Resume restores both.
        Click("PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("PAUSE", Shown("PauseScreenTitle"));
        Assert.Null(Shown("MoneyText"));
        float fuel = Condition.fuelCurrent;
        Run("wait 1");
        Assert.Equal(fuel, Condition.fuelCurrent);
        Click("ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1500", Shown("MoneyText"));
        Assert.True(Active("FuelBar"));
    }

    [Fact]
    public void SaveAndMenuKeepTheTruckTheRoadTileAndTheCondition()
    {
        NewGame();
        // The truck is moved to z 1700 on RoadTile2 and has 80 health after Crash 20. Going to the
        // menu resets timeScale to 1. After Boot, the save stores the spot as a road tile (not a
        // city) with index 1, the second tile, and compares fuel at 105 in whole units.
        Run("move 0 0 1700", "enter RoadTile2", "call TruckConditionMaster Crash 20", "wait 0.1");
        Click("PauseButton", "SaveButton", "MenuButton");
        Assert.Equal("Menu", EngineHost.LoadedSceneName);
        Assert.Equal(1f, Time.timeScale);
        Boot();
        Assert.True(Data.loadGame);
        Assert.Equal(new Vector3(0, 0, 1700), Data.lastPos);
        Assert.False(Data.tsd.city);
        Assert.Equal(1, Data.tsd.index);
        Assert.Equal(80, Data.health);
        Assert.Equal(105, Data.fuel, 0);
    }
}

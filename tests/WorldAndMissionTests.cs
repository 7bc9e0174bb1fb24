// New game, continue, save data, drive the world, take a job, run a mission,
// deliver and cancel, played through the console; then the rules and error paths they rest on.
// Layout used below (example/GameScene.cs): tiles are 1000 long, a mission point is 304.14 from its
// city's gate, so a mission between the two cities is 3608 m long.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using Assets.Source.Misc;
using Assets.Source.Missions;
using Assets.Source.Utilities;
using Assets.Source.WorldMaster;
using UnityEngine;
using Xunit;

/// <summary>
/// Distances follow the header's layout: three 1000 m tiles plus two 304.14 m stretches from the
/// gates to the mission points give 3608.28 m between cities, which the tests see as 3.61 km and
/// 3.6083.
/// </summary>
public class WorldAndMissionTests : GameTest
{
    /// <summary>
    /// A first new game opens the tutorial and settings screens and holds time at 0, so this script
    /// closes both.
    /// </summary>
    static readonly string[] NewGameInKansasCity = { "call KANSASCITY LocationClick", "wait 0.1", "call TutorialCloseButton OnPointerClick", "call SettingsCloseButton OnPointerClick" };
    static readonly string[] TakeJobInDenver = { "enter Denver", "wait 0.1", "enter MissionPointDenver1", "call MissionButton1 OnPointerClick", "wait 0.1" };
    /// <summary>
    /// RoadTile2 is never entered here, because entering RoadTile1 already lays out tiles 2 and 3.
    /// The truck ends at z 3300 inside Kansas City.
    /// </summary>
    static readonly string[] DriveToKansasCity = { "enter RoadTile1", "wait 0.1", "enter RoadTile3", "wait 0.1", "enter KansasCity", "move 0 0 3300", "wait 0.1" };
    static readonly string[] SaveGoToMenuAndContinue = { "call PauseButton OnPointerClick", "call SaveButton OnPointerClick", "call MenuButton OnPointerClick", "wait 0.1", "call LoadButton OnPointerClick", "wait 0.02" };

    static DataContainer Data { get { return DataContainer.instance; } }
    /// <summary>
    /// After a delivery or a cancel this still gives the same entry, which is why the tests read
    /// reward and finishPoint from it afterward.
    /// </summary>
    static Mission Current { get { return Data.missions[Data.currentMission]; } }
    /// <summary>
    /// Find skips inactive objects, so a hidden object counts as not shown.
    /// </summary>
    static bool Shows(string name) { return GameObject.Find(name) != null; }
    static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }
    /// <summary>
    /// Vector3.ToString prints one decimal, as the expected strings such as "(80.0, 0.0, 60.0)"
    /// show, so these string compares accept differences smaller than that rounding.
    /// </summary>
    static string At(string name) { return Position(name).ToString(); }
    static TrailerMaster[] Trailers() { return GameMaster.instance.playerCar.GetComponentsInChildren<TrailerMaster>(); }
    /// <summary>
    /// Splits the output of the "show" command into lines and keeps those starting with "Mission",
    /// the texts of the offered jobs.
    /// </summary>
    string[] MissionTexts() { return Run("show").Split('\n').Where(l => l.StartsWith("Mission")).ToArray(); }

    [Fact]
    public void NewGameAtAChosenCity()
    {
        // The new game uses Truck1 at the city spawn with speed 100, torque 1050 and fuelMax 105.
        // On the first run the tutorial and settings screens open over it with time stopped.
        Run("wait 0.1", "call KANSASCITY LocationClick", "wait 0.1");

        GameObject truck = GameMaster.instance.playerCar;
        RCCCarControllerV2 controller = truck.GetComponent<RCCCarControllerV2>();
        Assert.Equal("Game", EngineHost.LoadedSceneName);
        Assert.Equal("KansasCity", TilesMaster.instance.activeCity.name);
        Assert.StartsWith("Truck1", truck.name);
        Assert.Equal(At("KansasCitySpawn"), truck.transform.position.ToString());
        Assert.Equal(100, controller.maxspeed);
        Assert.Equal(1050, controller.engineTorque, 0.01);
        Assert.True(controller.steeringWheelControl);
        Assert.Equal(105, TruckConditionMaster.instance.fuelMax, 0.01);
        Assert.All(Data.missions, m => Assert.True(m.reward > 0));
        Assert.Equal("1500", Shown("MoneyText"));
        Assert.True(Shows("Tutorial") && Shows("SettingScreen"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ContinueASavedGame()
    {
        // Load with no save yet stays in the menu.
        Run("wait 0.1", "call LoadButton OnPointerClick");
        Assert.Equal("Menu", EngineHost.LoadedSceneName);

        NewGame();
        // The position (80, 0, 60) in Denver comes back after save and Load, without the tutorial
        // and with time running.
        Run("enter Denver", "move 80 0 60", "wait 1");
        Run(SaveGoToMenuAndContinue);

        Assert.Equal("Game", EngineHost.LoadedSceneName);
        Assert.Equal("Denver", TilesMaster.instance.activeCity.name);
        Assert.Equal("(80.0, 0.0, 60.0)", GameMaster.instance.playerCar.transform.position.ToString());
        Assert.False(Shows("Tutorial"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SaveData()
    {
        NewGame();
        // ARROW is picked in the settings and the game is left through the menu without pressing
        // Save. The save file still holds ARROW, read here straight from disk and again after
        // Boot.
        Run("call PauseButton OnPointerClick", "call SettingsButton OnPointerClick", "call ARROW OnPointerClick", "call SettingsCloseButton OnPointerClick",
            "call PauseButton OnPointerClick", "call MenuButton OnPointerClick");

        var saved = DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(Path.Combine(dataPath, "GameData.dat"));
        Assert.Equal(DataContainer.ControlTypes.ARROW, saved.controlType);
        Boot();
        Assert.Equal(DataContainer.ControlTypes.ARROW, Data.controlType);
    }

    [Fact]
    public void DriveTheWorld()
    {
        NewGame();
        // In Denver only the city and the first road tile are laid, with the speed limit and the
        // city sound on.
        Run("enter Denver", "wait 0.1");

        Assert.True(Shows("DenverMesh") && Shows("RoadTile1Mesh") && Shows("SpeedLimit"));
        Assert.False(Shows("KansasCityMesh") || Shows("RoadTile2Mesh") || Shows("RoadTile3Mesh"));
        Assert.True(GameObject.Find("CityBG").GetComponent<AudioSource>().isPlaying);

        // On RoadTile1 the next two tiles are laid end to end from the Denver connector, each
        // front at the next tile's rear. The speed limit is off, the highway sound replaces the
        // city sound, and SaveTilesData records a road tile with index 0.
        Run("enter RoadTile1", "wait 0.1");

        Assert.True(Shows("DenverMesh") && Shows("RoadTile2Mesh") && Shows("RoadTile3Mesh"));
        Assert.Equal(At("DenverConnector"), At("RoadTile1Rear"));
        Assert.Equal(At("RoadTile1Front"), At("RoadTile2Rear"));
        Assert.Equal(At("RoadTile2Front"), At("RoadTile3Rear"));
        Assert.False(Shows("SpeedLimit"));
        Assert.True(GameObject.Find("HighwayBG").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("CityBG").GetComponent<AudioSource>().isPlaying);
        TilesMaster.TilesSavedData piece = TilesMaster.instance.SaveTilesData();
        Assert.False(piece.city);
        Assert.Equal(0, piece.index);
    }

    [Fact]
    public void TakeAJob()
    {
        NewGame();
        // Entering a mission point stops time and lists three offers to Kansas City, where 3608.28
        // m shows as "3.61 KM".
        Run("enter MissionPointDenver1");

        Assert.Equal(0, Time.timeScale);
        Assert.True(Shows("SelectMissionScreen"));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("KANSAS-CITY", Shown("MissionCity" + (i + 1)));
            Assert.Equal("3.61 KM", Shown("MissionDist" + (i + 1)));
            Assert.Equal(Data.missions[i].cargoType, Shown("MissionCargo" + (i + 1)));
            Assert.Equal(Data.missions[i].reward.ToString(), Shown("MissionReward" + (i + 1)));
        }
    }

    [Fact]
    public void RunAMission()
    {
        NewGame();
        Run(TakeJobInDenver);

        // Taking the job sets time running again, hides the city's mission points and attaches
        // exactly one trailer fit for the cargo.
        Assert.True(MissionMaster.instance.inMission && Data.missions[0].active);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Data.missions[0].cargoType, Assert.Single(Trailers()).cargoTypes);
        Assert.False(Shows("MissionPointDenver1") || Shows("MissionPointDenver2"));
        Assert.Equal("RoadTile1Rear", MissionMaster.instance.targetArrow.target.name);
        Assert.True(Shows("TargetArrow"));
        Assert.Equal("KANSAS-CITY", Shown("InfoCityText"));
        Assert.Equal("3.48 KM", Shown("InfoDistText")); // 171 m from the spawn point to the gate, then 3608 m less 304 m

        // At z 1000 on RoadTile1 the arrow targets the far end of the laid road, RoadTile3Front,
        // and 2.50 km remain.
        Run("enter RoadTile1", "move 0 0 1000", "wait 0.1");
        Assert.Equal("2.50 KM", Shown("InfoDistText"));
        Assert.Equal("RoadTile3Front", MissionMaster.instance.targetArrow.target.name);

        // In Kansas City the arrow targets the finish point, and the distance is the straight line
        // to it, printed with two decimals.
        Run(DriveToKansasCity);
        Transform point = Current.finishPoint.transform;
        Assert.Equal(point, MissionMaster.instance.targetArrow.target);
        float left = Vector3.Distance(point.position, GameMaster.instance.playerCar.transform.position) / 1000f;
        Assert.Equal(left.ToString("F") + " KM", Shown("InfoDistText"));
        Run("call InfoPanel OnPointerClick");
        Assert.Equal(Current.reward.ToString(), Shown("CurrentReward"));
    }

    [Fact]
    public void Deliver()
    {
        NewGame();
        Run(TakeJobInDenver);
        Run(DriveToKansasCity);
        Run("call CloseButton OnPointerClick");
        int reward = Current.reward;
        string point = Current.finishPoint.name;

        // Delivering pays the reward with a popup, ends the mission, removes the trailer and shows
        // the interstitial text. The finish point is gone at 4.9 s, and the city's own mission
        // points are back by 5.1 s.
        Run("enter " + point);

        Assert.Equal("CARGO DELIVERED!", Shown("PopupMessage"));
        Assert.Equal(reward.ToString(), Shown("PopupMoney"));
        Assert.Equal(1500 + reward, Data.userCash);
        Assert.False(MissionMaster.instance.inMission || Current.active);
        Assert.Empty(Trailers());
        Assert.Equal("Interstitial", Shown("FakeMessageText"));
        Run("wait 4.9");
        Assert.False(Shows(point));
        Run("wait 0.2");
        Assert.True(Shows("MissionPointKansasCity1") && Shows("MissionPointKansasCity2"));
    }

    [Fact]
    public void CancelAMission()
    {
        NewGame();
        Run(TakeJobInDenver);
        int reward = Current.reward;

        // The penalty text is read before Yes so it can be compared with what was charged: reward
        // / 10 within 0.5. For example, a reward of 4235 gives 423 or 424.
        Run("call InfoPanel OnPointerClick", "call CancelJobButton OnPointerClick");
        string text = Shown("CancelPenaltyText");
        Run("call CancelYesButton OnPointerClick", "wait 0.1");

        int penalty = 1500 - Data.userCash;
        Assert.InRange((double)penalty, reward / 10.0 - 0.5, reward / 10.0 + 0.5);
        Assert.Equal("IF YOU CANCEL YOUR JOB, PENALTY OF " + penalty + " WILL BE APPLIED.", text);
        Assert.False(MissionMaster.instance.inMission || Current.active);
        Assert.Empty(Trailers());
        Assert.True(Shows("MissionPointDenver1") && Shows("MissionPointDenver2"));
    }

    // A job back to Denver, which the first job left, can be delivered there.
    [Fact]
    public void Deliver_BackToTheCityAnEarlierJobLeft()
    {
        NewGame();
        Run(TakeJobInDenver);
        Run(DriveToKansasCity);
        // The 5.1 s wait brings back Kansas City's points. The second job goes to Denver, and the
        // road is crossed from tile 3 to tile 1.
        Run("enter " + Current.finishPoint.name, "wait 5.1", "enter MissionPointKansasCity1", "call MissionButton1 OnPointerClick", "enter RoadTile3", "wait 0.1", "enter RoadTile1", "wait 0.1");
        int cash = Data.userCash;

        // Denver's finish point must accept the delivery even though the first job left from
        // Denver; cash rises by exactly the reward.
        Run("enter Denver", "wait 0.1", "enter " + Current.finishPoint.name);

        Assert.Equal(cash + Current.reward, Data.userCash);
    }

    // Cancelled on a road tile, the start city shows its points again.
    [Fact]
    public void Cancel_OnARoadTile_TheCityShowsItsPointsAgain()
    {
        NewGame();
        Run(TakeJobInDenver);
        // CancelMission is called on RoadTile1, away from Denver; entering Denver afterward shows
        // both of its mission points.
        Run("enter RoadTile1", "wait 0.1", "call MissionMaster CancelMission", "enter Denver", "wait 0.1");
        Assert.True(Shows("MissionPointDenver1") && Shows("MissionPointDenver2"));
    }

    // A later run starts afresh even with a saved game, and without the first-run screens.
    [Fact]
    public void NewGame_LaterRunStartsAfreshWithoutTheFirstRunScreens()
    {
        NewGame();
        // A game is saved at (80, 0, 60). After Boot, choosing a city starts fresh at Denver's
        // spawn with loadGame false. Since this is no longer the first run, neither first-run
        // screen opens and time runs.
        Run("enter Denver", "move 80 0 60", "call PauseButton OnPointerClick", "call SaveButton OnPointerClick", "call MenuButton OnPointerClick");
        Boot();
        Run("wait 0.1", "call DENVER LocationClick", "wait 0.1");

        Assert.False(Data.loadGame);
        Assert.Equal(At("DenverSpawn"), GameMaster.instance.playerCar.transform.position.ToString());
        Assert.False(Shows("Tutorial") || Shows("SettingScreen"));
        Assert.Equal(1, Time.timeScale);
    }

    // Saved on the last tile of the road, driving from Kansas City to Denver (the road
    // backwards), damaged, turned, with time and fuel gone by.
    [Fact]
    public void Continue_OnARoadTileWithItsActiveMission()
    {
        Run(NewGameInKansasCity);
        // MissionButton2 takes the second offer, so currentMission is 1. On RoadTile3 at z 5500,
        // Crash 30 leaves 70 health, and the 2 s wait burns fuel and advances the day timer.
        Run("enter KansasCity", "wait 0.1", "enter MissionPointKansasCity1", "call MissionButton2 OnPointerClick", "wait 0.1",
            "enter RoadTile3", "move 3 0 5500", "call TruckConditionMaster Crash 30", "wait 2");
        // The truck is turned by hand so the restored rotation can be checked to within 0.1
        // degree.
        GameMaster.instance.playerCar.transform.rotation = Quaternion.Euler(0, 170, 0);
        float fuel = TruckConditionMaster.instance.fuelCurrent, dayTime = GameMaster.instance.dayNightCont.colorTimer;

        Run(SaveGoToMenuAndContinue);

        Transform truck = GameMaster.instance.playerCar.transform;
        // Laid backwards from Kansas City, the tile's front sits at the lower z, 5200, and its
        // rear at 6200.
        Assert.Equal("RoadTile3", TilesMaster.instance.activeTile.name);
        Assert.Equal("(0.0, 0.0, 5200.0)", At("RoadTile3Front"));
        Assert.Equal("(0.0, 0.0, 6200.0)", At("RoadTile3Rear"));
        Assert.Equal("(3.0, 0.0, 5500.0)", truck.position.ToString());
        Assert.Equal(170, truck.eulerAngles.y, 0.1);
        Assert.Equal(fuel, TruckConditionMaster.instance.fuelCurrent, 0.01);
        Assert.Equal(70, TruckConditionMaster.instance.healthCurrent, 0.01);
        Assert.Equal(dayTime, GameMaster.instance.dayNightCont.colorTimer, 0.1);
        Assert.Equal(1, Data.currentMission);
        // The mission, its single trailer and the arrow target RoadTile1Rear all come back with
        // the game.
        Assert.True(MissionMaster.instance.inMission);
        Assert.Contains(Current.cargoType, Assert.Single(Trailers()).cargoTypes);
        Assert.Equal("RoadTile1Rear", MissionMaster.instance.targetArrow.target.name);
        Assert.Equal("DENVER", Shown("InfoCityText"));
        Assert.Equal("3.00 KM", Shown("InfoDistText")); // 700 m to the tile's end, two tiles, 304 m in Denver
    }

    // Saved on the middle tile of a road laid from Kansas City, the rest of the road is laid
    // out from it as it was and leads on to Denver.
    [Fact]
    public void Continue_OnAMiddleTile_TheRestOfTheRoadIsLaidOutFromIt()
    {
        Run(NewGameInKansasCity);
        // Tiles are laid from Kansas City up to RoadTile2. After Load, RoadTile3's front and
        // RoadTile1's rear must together lie within 0.01 m of where they were.
        Run("enter KansasCity", "wait 0.1", "enter RoadTile3", "wait 0.1", "enter RoadTile2", "wait 0.1");
        Vector3 front = Position("RoadTile3Front"), rear = Position("RoadTile1Rear");

        Run(SaveGoToMenuAndContinue);

        Assert.True(Shows("RoadTile1Mesh") && Shows("RoadTile3Mesh"));
        Assert.InRange(Vector3.Distance(front, Position("RoadTile3Front")) + Vector3.Distance(rear, Position("RoadTile1Rear")), 0, 0.01);
        // Entering RoadTile1 then lays Denver, with its connector at the restored tile's rear.
        Run("enter RoadTile1", "wait 0.1");
        Assert.True(Shows("DenverMesh"));
        Assert.InRange(Vector3.Distance(rear, Position("DenverConnector")), 0, 0.01);
    }

    // Quitting the start ends the scene, which saves the data.
    [Fact]
    public void Quit_SavesTheData()
    {
        // Program.Main is run with commands from standard input, ending at "quit", and the save is
        // read from dataPath. The variable is cleared afterward so it does not reach other tests.
        Environment.SetEnvironmentVariable("TRUCK_DATA_PATH", dataPath);
        Console.SetIn(new StringReader("call DENVER LocationClick\nwait 0.1\nenter MissionPointDenver1\ncall MissionButton1 OnPointerClick\n"
            + "call TruckConditionMaster Crash 1\nquit\n"));
        Program.Main();
        Environment.SetEnvironmentVariable("TRUCK_DATA_PATH", null);

        // The crash during the mission charges 200, so 1500 becomes 1300, and the file holds this
        // although no Save button was pressed.
        Assert.Equal(1300, DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(Path.Combine(dataPath, "GameData.dat")).userCash);
    }

    // An unreadable save is replaced by the current values; XML round trip; a binary file
    // naming a type outside the game's own and simple ones is refused.
    [Fact]
    public void SaveFile_UnreadableIsRecreated_XmlRoundTrip_ForeignTypesRefused()
    {
        // The save file is filled with plain text that is not a serialized game, and Boot rewrites
        // it from the current data.
        string save = Path.Combine(dataPath, "GameData.dat"), file = Path.Combine(dataPath, "other.dat");
        File.WriteAllText(save, "not a saved game");
        Boot();
        var saved = DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(save);
        Assert.Equal(Data.userCash, saved.userCash);
        Assert.Equal(Data.trucksData.Select(t => t.name), saved.trucksData.Select(t => t.name));

        // The XML round trip keeps the nested upgrade data.
        DataSerializer.WriteToXmlFile(file, new TruckData { name = "TEST", price = 7, upgData = new TruckData.UpgradesData { capacity = 4 } });
        TruckData read = DataSerializer.ReadFromXmlFile<TruckData>(file);
        Assert.Equal("TEST", read.name);
        Assert.Equal(7, read.price);
        Assert.Equal(4, read.upgData.capacity);

        // Writing these objects succeeds; the refusal comes on reading, and it holds even when the
        // requested type is GameDataObject.
        DataSerializer.WriteToBinaryFile(file, new List<Uri> { new Uri("http://example.com/") });
        Assert.Throws<SerializationException>(() => DataSerializer.ReadFromBinaryFile<List<Uri>>(file));
        DataSerializer.WriteToBinaryFile(file, new Uri("http://example.com/"));
        Assert.Throws<SerializationException>(() => DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(file));
    }

    // From Kansas City the road is laid backwards from its last tile and reaches Denver; a
    // middle tile turns the speed limit on there but leaves the road laid as it was.
    [Fact]
    public void World_FromKansasCity_RoadJoinsBack_MiddleTileKeepsTheRoad()
    {
        Run(NewGameInKansasCity);
        // From Kansas City only RoadTile3 is laid at first, with its front at the city's
        // connector.
        Run("enter KansasCity", "wait 0.1");
        Assert.True(Shows("RoadTile3Mesh"));
        Assert.False(Shows("RoadTile1Mesh") || Shows("DenverMesh"));
        Assert.Equal(At("KansasCityConnector"), At("RoadTile3Front"));

        // Going on, each tile's rear meets the next tile's front, RoadTile1's rear meets Denver's
        // connector, and Kansas City is no longer drawn.
        Run("enter RoadTile3", "wait 0.1", "enter RoadTile2", "wait 0.1", "enter RoadTile1", "wait 0.1");
        Assert.Equal(At("RoadTile3Rear"), At("RoadTile2Front"));
        Assert.Equal(At("RoadTile2Rear"), At("RoadTile1Front"));
        Assert.Equal(At("RoadTile1Rear"), At("DenverConnector"));
        Assert.False(Shows("KansasCityMesh"));

        // The two road ends are kept as one string to check that going back to RoadTile2 lays
        // nothing anew.
        string laid = At("RoadTile1Rear") + At("RoadTile3Front");
        Run("enter RoadTile2", "wait 0.1");
        Assert.True(Shows("SpeedLimit"));
        Assert.True(Shows("RoadTile1Mesh") && Shows("RoadTile3Mesh"));
        Assert.Equal(laid, At("RoadTile1Rear") + At("RoadTile3Front"));
    }

    // Missions on the road backwards (Kansas City to Denver): distance along the road and a
    // reward within distance * 600 * 0.8..1.1 plus capacity * 500; the same point shows the same three.
    [Fact]
    public void Missions_DistanceAndReward_SamePointShowsTheSameThree()
    {
        Run(NewGameInKansasCity);
        // Capacity 5 on the first truck adds 5 × 500 = 2500 to each reward.
        Data.trucksData[0].upgData.capacity = 5;
        Run("enter MissionPointKansasCity2");
        string[] shown = MissionTexts();

        Assert.Contains("MissionCity1: DENVER", shown);
        // With 3.6083 km the bounds are 3.6083 × 480 + 2499.5 ≈ 4231.5 and 3.6083 × 660 + 2500.5 ≈
        // 4882.0, so a reward lies between 4232 and 4881; the 0.5 on each side allows for rounding
        // to whole cash.
        foreach (Mission m in Data.missions)
        {
            Assert.Equal(3.6083, m.distance, 0.001);
            Assert.InRange((double)m.reward, m.distance * 480 + 2499.5, m.distance * 660 + 2500.5);
        }
        // Closing the list and entering the same point again must show the same lines, so the
        // offers at that point are not drawn anew.
        Run("call CloseMissionsButton OnPointerClick", "wait 0.1", "enter MissionPointKansasCity2");
        Assert.Equal(shown, MissionTexts());
    }
}

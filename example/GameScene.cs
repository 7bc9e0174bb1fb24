/*
 * The "Game" scene: two neighbouring cities joined by a road of three tiles, the masters with
 * their HUD and screens, the garage, the traffic pool and the car tools.
 *
 * Layout: Denver stands at the origin and Kansas City at z 5000, each with its connector at local
 * (0, 0, 200) facing +z, its spawn point at local (60, 0, 40) facing +z, two mission points at
 * local (-50, 0, -100) and (50, 0, -100) and its gas and repair stations at local (-120, 0, 0) and
 * (120, 0, 0); the points and stations stand on the city's mesh object, so they show with the city.
 * Tiles are 1000 long along z with rearCon at local z -500 and frontCon at +500. Traffic nodes sit
 * at (+-5, 0, 2) (out) and (+-5, 0, -2) (in) from their connector, right at +x, left at -x.
 */
using Assets.Source.Ads;
using Assets.Source.DataControl.GameData;
using Assets.Source.GarageMaster;
using Assets.Source.Masters;
using Assets.Source.Misc;
using Assets.Source.Missions;
using Assets.Source.Traffic;
using Assets.Source.WorldMaster;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the Game scene each time it loads. Order matters: screens must exist before the
    /// lambdas of later buttons capture them, and TilesMaster must precede the map.
    /// </summary>
    static void BuildGame()
    {
        // The data master comes first and holds both shared assets made by Register.
        DataMasterObject();
        // Unity routes UI clicks through an EventSystem, so the buttons below need this object.
        Add<EventSystem>("EventSystem", null);

        // World: made before the HUD so that TilesMaster updates before the map.
        TilesMaster tilesMaster = Add<TilesMaster>("TilesMaster", null);
        tilesMaster.cityBG = Add<AudioSource>("CityBG", tilesMaster.transform);
        tilesMaster.highwayBG = Add<AudioSource>("HighwayBG", tilesMaster.transform);
        Transform ui = Obj("GameCanvas", null).transform;
        MapMaster map = Add<MapMaster>("Map", ui);
        // The map mark is moved on the map, while each city's own map point is placed by MakeCity.
        map.playerMark = Obj("MapMark", map.transform).transform;

        // Map positions (-100, 50) and (100, -50) are separate from the world positions at z 0 and
        // z 5000.
        City denver = MakeCity("Denver", DataContainer.Location.DENVER, Vector3.zero, map.transform, new Vector3(-100, 50, 0));
        City kansasCity = MakeCity("KansasCity", DataContainer.Location.KANSASCITY, new Vector3(0, 0, 5000), map.transform, new Vector3(100, -50, 0));
        // The cities are made neighbours of each other in both directions.
        denver.neighbors = new[] { kansasCity };
        kansasCity.neighbors = new[] { denver };
        // Tile centres at z 700, 1700 and 2700, each 1000 long, so the tiles span z 200 to 3200.
        // The first rear connector at z 200 sits where Denver's connector is, at 0 + 200. Only the
        // middle tile carries a speed limit.
        Tile[] tiles = { MakeTile("RoadTile1", 700, false), MakeTile("RoadTile2", 1700, true), MakeTile("RoadTile3", 2700, false) };
        // The road runs from Denver's single connector, through the tiles in array order, to
        // Kansas City's connector.
        Road road = new Road { name = "DenverKansasCity", startCityCon = denver.connectors[0], tiles = tiles, finishCityCon = kansasCity.connectors[0] };
        foreach (Tile tile in tiles)
        {
            // Each tile points back to the road that lists it.
            tile.parentRoad = road;
        }
        tilesMaster.tilesPool = tiles;
        tilesMaster.citiesPool = new[] { denver, kansasCity };
        tilesMaster.roads = new[] { road };

        // Masters.
        GameMaster gm = Add<GameMaster>("GameMaster", null);
        // A blank named 256×256 texture serves as the wheel image.
        gm.steeringWheel = new Texture2D(256, 256) { name = "SteeringWheel" };
        DayNight dayNight = Add<DayNight>("DayNight", null, new Vector3(0, 100, 0));
        // Placed 100 above the origin and tilted 50° down and −30° around, the light lamp holds
        // the day and night colours below.
        dayNight.transform.localEulerAngles = new Vector3(50, -30, 0);
        dayNight.gameObject.AddComponent<Light>();
        dayNight.skyBox = new Material { name = "Skybox" };
        dayNight.dayCol = new Color(1f, 0.96f, 0.86f);
        dayNight.nightCol = new Color(0.05f, 0.07f, 0.2f);
        gm.dayNightCont = dayNight;
        PauseMaster pause = Add<PauseMaster>("PauseMaster", null);
        MissionMaster mm = Add<MissionMaster>("MissionMaster", null);
        TruckConditionMaster condition = Add<TruckConditionMaster>("TruckConditionMaster", null);
        // showOnStart is false, so no advert is shown when the scene starts. The pause screen's
        // ShowAds is separate.
        Add<AdsMaster>("AdsMaster", null).showOnStart = false;

        // Truck condition with the stations' labels, the popup and the speed limit.
        Image cabin = gm.cabinImage = Img("CabinImage", ui);
        // Both bars are created as filled Images, which is what makes Show report their fill
        // amounts.
        Image fuelBar = condition.fuelBarImage = Img("FuelBar", ui, true);
        Image healthBar = condition.healthBarImage = Img("HealthBar", ui, true);
        // GameMaster and TruckConditionMaster share one hidden label object. Its click refuels and
        // a child text names it.
        condition.refillLabel = gm.refillLabel = Hidden("RefillLabel", ui);
        Click(gm.refillLabel, condition.Refuel);
        Txt("RefillText", gm.refillLabel.transform, "REFUEL");
        // The repair label is shared by both masters and its click repairs.
        condition.repairLabel = gm.repairLabel = Hidden("RepairLabel", ui);
        Click(gm.repairLabel, condition.Repair);
        Txt("RepairText", gm.repairLabel.transform, "REPAIR");

        // The popup is built by hand with a RectTransform. It is hidden only after its components
        // and texts are in place, whereas Hidden screens are inactive before anything is added.
        GameObject popup = new GameObject("Popup");
        popup.AddComponent<RectTransform>();
        popup.transform.parent = ui;
        gm.popUp = popup.AddComponent<Popup>();
        gm.popUp.message = Txt("PopupMessage", popup.transform);
        gm.popUp.money = Txt("PopupMoney", popup.transform);
        popup.SetActive(false);

        gm.speedLimitGO = Hidden("SpeedLimit", ui);
        gm.speedLimitGO.AddComponent<AudioSource>();
        // The speed-limit indicator starts hidden and owns its sound and its filled image.
        gm.speedLimitGO.AddComponent<SpeedLimitManager>().fillImage = Img("SpeedLimitFill", gm.speedLimitGO.transform, true);

        // Missions: the select screen, the current one, the arrow, the info panel and cancelling.
        GameObject select = mm.selectMissionScreen = Hidden("SelectMissionScreen", ui, "SELECT A JOB");
        // One slot per mission button. Index i of every array belongs to MissionButton(i + 1).
        mm.cityNameText = new Text[3];
        mm.rewardText = new Text[3];
        mm.cargoText = new Text[3];
        mm.distText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy of the loop variable is taken because a for-loop variable is shared by all
            // iterations. Capturing i directly would make every button start mission 3.
            int mission = i;
            string n = (i + 1).ToString();
            // Listeners run in the order given: start the mission, hide the select screen, then
            // PauseManager. MissionButton2, for example, starts mission 1.
            Transform button = Btn("MissionButton" + n, select.transform, () => mm.StartMission(mission), () => select.SetActive(false), gm.PauseManager).transform;
            mm.cityNameText[i] = Txt("MissionCity" + n, button);
            mm.rewardText[i] = Txt("MissionReward" + n, button);
            mm.cargoText[i] = Txt("MissionCargo" + n, button);
            mm.distText[i] = Txt("MissionDist" + n, button);
        }
        Btn("CloseMissionsButton", select.transform, () => select.SetActive(false), gm.PauseManager);

        GameObject cancel = Hidden("CancelScreen", ui, "CANCEL THE JOB?");
        cancel.AddComponent<CancelMissionPenalty>().penaltyText = Txt("CancelPenaltyText", cancel.transform);
        // Yes cancels the job and then hides the screen; No only hides it.
        Btn("CancelYesButton", cancel.transform, mm.CancelMission, () => cancel.SetActive(false));
        Btn("CancelNoButton", cancel.transform, () => cancel.SetActive(false));

        GameObject current = mm.currentMissionScreen = Hidden("CurrentMissionScreen", ui, "CURRENT JOB");
        mm.curCityNameText = Txt("CurrentCity", current.transform);
        mm.curRewardText = Txt("CurrentReward", current.transform);
        mm.curCargoText = Txt("CurrentCargo", current.transform);
        mm.curDistText = Txt("CurrentDist", current.transform);
        Btn("CloseCurrentButton", current.transform, () => current.SetActive(false), gm.PauseManager);
        // Hides the current-job screen, runs PauseManager, then shows the cancel question.
        Btn("CancelJobButton", current.transform, () => current.SetActive(false), gm.PauseManager, () => cancel.SetActive(true));
        // The arrow sits 8 above the origin, unparented, and starts hidden.
        mm.targetArrow = Obj("TargetArrow", null, new Vector3(0, 8, 0), false).AddComponent<TargetArrow>();

        GameObject info = Obj("InfoPanel", ui);
        InfoPanel infoPanel = info.AddComponent<InfoPanel>();
        infoPanel.cityNameText = Txt("InfoCityText", info.transform);
        infoPanel.distText = Txt("InfoDistText", info.transform);
        // Clicking the info panel opens the mission screen.
        Click(info, () => mm.ShowMissionScreen());

        // HUD.
        GameObject lights = Obj("LightMaster", ui);
        LightMaster lightMaster = lights.AddComponent<LightMaster>();
        lightMaster.images = new GameObject[3];
        for (int i = 0; i < lightMaster.images.Length; i++)
        {
            // Three light images, with only the first active, match the truck's three headlights,
            // of which only the first starts on.
            lightMaster.images[i] = Img("LightImage" + (i + 1), lights.transform, false, i == 0).gameObject;
        }
        Click(lights, lightMaster.ChangeLight);

        GameObject money = Obj("MoneyText", ui);
        // The Text is added before MoneyText, so it is already on the object.
        money.AddComponent<Text>();
        money.AddComponent<MoneyText>();
        GameObject flash = Img("FlashBar", ui).gameObject;
        // The flash bar flashes pure red.
        flash.AddComponent<FlashBar>().colorFlash = new Color(1f, 0f, 0f);
        GameObject horn = Obj("HornButton", ui);
        horn.AddComponent<AudioSource>();
        horn.AddComponent<Button>();
        horn.AddComponent<HornButton>();
        GameObject brake = Obj("BrakeButton", ui);
        brake.AddComponent<AudioSource>();
        brake.AddComponent<RCCUIController>();
        brake.AddComponent<StopSound>();

        // Screens of GameMaster, the pause screen (it shows an advert) and the garage.
        gm.loadingScreen = Hidden("LoadingScreen", ui, "LOADING...");
        GameObject lose = gm.loseScreen = Hidden("LoseScreen", ui, "GAME OVER");
        Btn("RestartButton", lose.transform, gm.Restart);
        // Pause is turned off before going to the menu.
        Btn("LoseMenuButton", lose.transform, pause.PauseOff, gm.MenuClick);
        GameObject tutorial = gm.tutorial = Hidden("Tutorial", ui, "HOW TO PLAY");
        Txt("TutorialText", tutorial.transform, "DRIVE TO A MISSION POINT TO GET A JOB");
        Btn("TutorialCloseButton", tutorial.transform, () => tutorial.SetActive(false));
        GameObject settings = gm.settingScreen = Hidden("SettingScreen", ui, "CONTROLS");
        ControlButtons(settings.transform);
        // Closing the settings hides the screen, turns pause back on and runs PauseManager, which
        // brings the player back to the pause screen state.
        Btn("SettingsCloseButton", settings.transform, () => settings.SetActive(false), pause.TurnOn, gm.PauseManager);

        // The garage stands far from the road at (3000, 0, −3000). Trucks appear at its origin and
        // its camera is 4 up and 12 behind.
        GarageMaster garage = Add<GarageMaster>("GarageMaster", null, new Vector3(3000, 0, -3000));
        garage.spawnPoint = Obj("GarageSpawn", garage.transform).transform;
        garage.cameraPoint = Obj("GarageCamera", garage.transform, new Vector3(0, 4, -12)).transform;
        GameObject garagePanel = Hidden("GaragePanel", ui, "GARAGE");
        Transform panel = garagePanel.transform;
        // These components sit on the panel itself, so they are active only while the panel shows.
        garagePanel.AddComponent<GaragePause>();
        UpgradesMaster upgrades = garagePanel.AddComponent<UpgradesMaster>();
        // Go picks the truck, puts it into the game and then hides the panel.
        garage.goButton = Btn("GoButton", panel, garage.ChooseTruck, garage.SelectTruckIngame, () => garagePanel.SetActive(false));
        // After a purchase the upgrade info is refreshed, as it is after changing trucks.
        garage.buyButton = Btn("BuyButton", panel, garage.BuyTruck, upgrades.UpdateInfo);
        Txt("BuyPriceText", garage.buyButton.transform);
        garage.truckImage = Img("TruckImage", panel);
        garage.healthText = Txt("TruckHealthText", panel);
        garage.speedText = Txt("TruckSpeedText", panel);
        garage.accelText = Txt("TruckAccelText", panel);
        // ChangeTruck steps by +1 or −1 through the trucks.
        Btn("NextTruckButton", panel, () => garage.ChangeTruck(1), upgrades.UpdateInfo);
        Btn("PrevTruckButton", panel, () => garage.ChangeTruck(-1), upgrades.UpdateInfo);
        // Six prices for the upgrade levels.
        upgrades.upgPrices = new[] { 0, 1000, 2000, 3000, 4000, 5000 };
        upgrades.upgrades = new UpgradesMaster.Upgrade[3];
        string[] upgradeNames = { "Fuel", "Engine", "Capacity" };
        for (int i = 0; i < upgrades.upgrades.Length; i++)
        {
            int upgrade = i;
            Button buy = Btn(upgradeNames[i] + "UpgradeButton", panel, () => upgrades.BuyUpgrade(upgrade));
            // The type comes from the index, so upgradeNames only names the objects. The order of
            // the names and of the enum values must agree, or the labels describe the wrong
            // upgrade.
            upgrades.upgrades[i] = new UpgradesMaster.Upgrade
            {
                type = (UpgradesMaster.Upgrade.UpgTypes)i,
                levelText = Txt(upgradeNames[i] + "LevelText", panel),
                priceText = Txt(upgradeNames[i] + "PriceText", buy.transform),
                buyButton = buy
            };
        }
        GameObject model = Obj("ModelButton", panel);
        model.AddComponent<Button>();
        model.AddComponent<ModelIsSelectedInGame>();

        GameObject pauseScreen = Hidden("PauseScreen", ui, "PAUSE");
        pauseScreen.AddComponent<ShowAds>();
        // Opening pause runs PauseManager, turns pause off and shows the pause screen. Resume runs
        // the same steps in reverse.
        GameObject pauseButton = Btn("PauseButton", ui, gm.PauseManager, pause.TurnOff, () => pauseScreen.SetActive(true)).gameObject;
        Transform p = pauseScreen.transform;
        Btn("ResumeButton", p, () => pauseScreen.SetActive(false), pause.TurnOn, gm.PauseManager);
        // Goes to the garage: hide pause, show the garage panel, then move the truck there.
        Btn("GarageButton", p, () => pauseScreen.SetActive(false), () => garagePanel.SetActive(true), gm.MoveToTheGarage);
        Btn("SaveButton", p, gm.SaveGame);
        Btn("SettingsButton", p, () => pauseScreen.SetActive(false), () => settings.SetActive(true));
        Btn("MenuButton", p, pause.PauseOff, gm.MenuClick);

        // These eleven HUD objects are turned off by the pause master. The list is an empty array
        // rather than null.
        pause.gameObjectsToOFF = new[] { pauseButton, lights, money, flash, horn, brake, info, map.gameObject, fuelBar.gameObject, healthBar.gameObject, cabin.gameObject };
        pause.notToBeOnAfterPause = new GameObject[0];

        // Traffic: a pool of hidden cars and the sphere that finds nodes ahead of the truck.
        TrafficManager traffic = Add<TrafficManager>("TrafficManager", null);
        traffic.carPool = new GameObject[3];
        string[] wheels = { "FL", "FR", "RL", "RR" };
        for (int i = 0; i < traffic.carPool.Length; i++)
        {
            // Three hidden cars, spaced 10 apart along x at z −300, wait in the pool.
            GameObject car = traffic.carPool[i] = Obj("TrafficCar" + (i + 1), traffic.transform, new Vector3(10 * i, 0, -300), false);
            car.tag = "TrafficCar";
            car.AddComponent<SphereCollider>().radius = 2;
            car.AddComponent<MeshRenderer>();
            car.AddComponent<Animation>();
            AI ai = car.AddComponent<AI>();
            // The cars drive at 10 in the cities and 20 on the road.
            ai.citySpeed = 10;
            ai.highWaySpeed = 20;
            ai.doesAnimations = true;
            ai.doesActions = true;
            for (int w = 0; w < wheels.Length; w++)
            {
                // Wheel w goes at x −1 when even and +1 when odd, and at z +1.5 for w < 2,
                // otherwise −1.5. This gives FL (−1, 0.5, 1.5) and RR (1, 0.5, −1.5).
                TrafficWheelRotator wheel = Add<TrafficWheelRotator>("Car" + (i + 1) + "Wheel" + wheels[w], car.transform, new Vector3(w % 2 == 0 ? -1 : 1, 0.5f, w < 2 ? 1.5f : -1.5f));
                wheel.isRightWheel = w % 2 == 1;
                wheel.gameObject.AddComponent<MeshRenderer>();
            }
        }
        GameObject sphere = Obj("TrafficSphere", null);
        traffic.trafficCollider = sphere.AddComponent<SphereCollider>();
        // An unparented sphere with a radius of 150 finds nodes.
        traffic.trafficCollider.radius = 150;
        sphere.AddComponent<TrafficCollider>();

        // Camera and car tools.
        GameObject cam = Obj("MainCamera", null, new Vector3(0, 10, -20));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<RCCCarCamera>();
        Add<RCCEnterExitPlayer>("EnterExitPlayer", null, new Vector3(-2000, 0, -2000));
        Add<RCCResetScene>("ResetScene", null);
        // The SceneLoader gets the scenery prefab made once in Register.
        Add<SceneLoader>("SceneLoader", null).sceneObjects = sceneObjects;
    }

    // A screen that starts hidden, with its title.
    static GameObject Hidden(string name, Transform parent, string title = null)
    {
        // The screen is made inactive before its title child is added. The title is named after
        // the screen plus "Title".
        GameObject go = Obj(name, parent, Vector3.zero, false);
        if (title != null)
        {
            Txt(name + "Title", go.transform, title);
        }
        return go;
    }

    static City MakeCity(string name, DataContainer.Location location, Vector3 position, Transform map, Vector3 mapPosition)
    {
        GameObject go = Obj(name, null, position);
        Transform t = go.transform;
        // A 400×400 box is centred on the city.
        go.AddComponent<BoxCollider>().size = new Vector3(400, 50, 400);
        City city = go.AddComponent<City>();
        city.location = location;
        Connector con = Con(name + "Connector", name, t, new Vector3(0, 0, 200), Connector.Types.CITY);
        // Con already leads each out-node to its own side's in-node. These links turn in-nodes to
        // the opposite side's out-node, so traffic that enters the city on the right leaves on the
        // left.
        Link(con.rightIn, con.leftOut);
        Link(con.leftIn, con.rightOut);
        // Only the city's two in-nodes are marked as traffic nodes here.
        con.rightIn.trafficNode = con.leftIn.trafficNode = true;
        city.connectors = new[] { con };
        city.spawnPoint = Obj(name + "Spawn", t, new Vector3(60, 0, 40)).transform;
        // The mesh parents the mission points and stations, so they show and hide with it.
        Transform mesh = Mesh(name + "Mesh", t).transform;
        city.meshes = new[] { mesh.gameObject };
        city.missionPoints = new MissionPoint[2];
        for (int i = 0; i < city.missionPoints.Length; i++)
        {
            string n = name + (i + 1);
            // Names follow the form MissionPointDenver1 and sit at x −50 or +50 and z −100.
            MissionPoint point = city.missionPoints[i] = Add<MissionPoint>("MissionPoint" + n, mesh, new Vector3(i == 0 ? -50 : 50, 0, -100));
            point.city = city;
            point.gameObject.AddComponent<SphereCollider>().radius = 10;
            point.getjobText = Obj("GetJob" + n, point.transform, new Vector3(0, 5, 0));
            point.getjobText.AddComponent<GetJobText>();
            point.getjobText.AddComponent<Text>().text = "GET JOB";
        }
        city.mapPoint = Obj("MapPoint" + name, map, mapPosition).transform;
        city.cityBlockPrefab = cityBlock;
        // The block point is 150 behind the city's centre.
        city.cityBlockTransform = Obj(name + "BlockPoint", t, new Vector3(0, 0, -150)).transform;
        Station("GasStation" + name, mesh, new Vector3(-120, 0, 0), false);
        Station("RepairStation" + name, mesh, new Vector3(120, 0, 0), true);
        return city;
    }

    static void Station(string name, Transform parent, Vector3 position, bool repair)
    {
        GasRepairStation station = Add<GasRepairStation>(name, parent, position);
        station.repairStation = repair;
        station.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 10, 20);
    }

    static Tile MakeTile(string name, float z, bool speedLimit)
    {
        GameObject go = Obj(name, null, new Vector3(0, 0, z));
        Transform t = go.transform;
        // A box 60 wide and 1000 long covers the whole tile.
        go.AddComponent<BoxCollider>().size = new Vector3(60, 20, 1000);
        Tile tile = go.AddComponent<Tile>();
        tile.speedLimit = speedLimit;
        tile.rearCon = Con(name + "Rear", name + "Rear", t, new Vector3(0, 0, -500), Connector.Types.REAR);
        tile.frontCon = Con(name + "Front", name + "Front", t, new Vector3(0, 0, 500), Connector.Types.FRONT);
        // Together with Con's own links, each side forms a loop. On the right: rear.rightIn →
        // front.rightOut → front.rightIn → rear.rightOut → rear.rightIn.
        Link(tile.rearCon.rightIn, tile.frontCon.rightOut);
        Link(tile.frontCon.rightIn, tile.rearCon.rightOut);
        Link(tile.rearCon.leftIn, tile.frontCon.leftOut);
        Link(tile.frontCon.leftIn, tile.rearCon.leftOut);
        tile.meshes = new[] { Mesh(name + "Mesh", t) };
        tile.cityBlockPrefab = cityBlock;
        tile.cityBlockTransform = Obj(name + "BlockPoint", t, new Vector3(40, 0, 0)).transform;
        if (speedLimit)
        {
            // The 800-long zone is centred on the tile, leaving 100 free at each end.
            GameObject zone = Obj("SpeedLimitZone", t);
            zone.AddComponent<BoxCollider>().size = new Vector3(60, 20, 800);
            zone.AddComponent<SpeedLimitTrigger>();
        }
        return tile;
    }

    // A connector with its four nodes; each out-node first leads to the in-node of its own side.
    static Connector Con(string name, string nodes, Transform parent, Vector3 position, Connector.Types type)
    {
        Connector con = Add<Connector>(name, parent, position);
        con.type = type;
        con.rightOut = Node(nodes + "RightOut", con.transform, new Vector3(5, 0, 2));
        con.leftOut = Node(nodes + "LeftOut", con.transform, new Vector3(-5, 0, 2));
        con.rightIn = Node(nodes + "RightIn", con.transform, new Vector3(5, 0, -2));
        con.leftIn = Node(nodes + "LeftIn", con.transform, new Vector3(-5, 0, -2));
        Link(con.rightOut, con.rightIn);
        Link(con.leftOut, con.leftIn);
        return con;
    }

    static Waypoint Node(string name, Transform con, Vector3 position)
    {
        GameObject go = Obj(name, con, position);
        go.tag = "Node";
        go.AddComponent<SphereCollider>().radius = 1;
        Waypoint node = go.AddComponent<Waypoint>();
        // With one slot, each node has exactly one successor.
        node.possibleNodes = new GameObject[1];
        return node;
    }

    static void Link(Waypoint from, Waypoint to)
    {
        // Replaces whatever successor the node had.
        from.possibleNodes[0] = to.gameObject;
    }
}

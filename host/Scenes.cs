// The engine's scenes and prefabs, as blank placeholders: only the objects that the scripts wire, find by name or
// tween by name, and the ground, stops and paths that a level is played on.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register gives each scene name and prefab path a builder. Every builder makes its objects from
/// scratch as plain GameObjects with components attached, then wires the components' fields to each
/// other.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is the layer index of the ground collider built in BuildInGame. BuildPassenger shifts
    /// it into a mask bit: 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Register()
    {
        // Both in-game scenes share one builder, the three bus prefabs share BuildBus, and only
        // Level2 gets a final stop.
        Engine.RegisterScene("Cover", BuildCover);
        Engine.RegisterScene("Help", delegate () { Tween("Help", null, "Help", true).AddComponent<HelpUI>(); });
        Engine.RegisterScene("Garage", BuildGarage);
        Engine.RegisterScene("Shop", BuildCoins);
        Engine.RegisterScene("LevelSelect", delegate () { Go("LevelSelect").AddComponent<LevelSelect>(); });
        Engine.RegisterScene("Loading", delegate () { Label("Loading", null, "Loading...").gameObject.AddComponent<Loading>(); });
        Engine.RegisterScene("ingameDay", BuildInGame);
        Engine.RegisterScene("ingameNight", BuildInGame);
        Engine.RegisterPrefab("Level/Level1", delegate () { return BuildLevel("Level1", false); });
        Engine.RegisterPrefab("Level/Level2", delegate () { return BuildLevel("Level2", true); });
        foreach (string car in new[] { "Car1", "Car2", "Car3" })
        {
            Engine.RegisterPrefab("Bus/" + car, BuildBus);
        }
        // Each foreach iteration has its own show and tip variable, so every delegate keeps its
        // own key rather than the last one.
        foreach (string show in new[] { "ShowBus1", "ShowBus2", "ShowBus3" })
        {
            Engine.RegisterPrefab("ShowBus/" + show, delegate () { return Go(show); });
        }
        Engine.RegisterPrefab("People/Passenger", BuildPassenger);
        foreach (string tip in new[] { "Tip1", "Tip1-2", "Tip2" })
        {
            Engine.RegisterPrefab(tip, delegate () { return Label(tip, null, tip).gameObject; });
        }
        // ItemBuyButton.Init reads the Button added here. The Garage loads this prefab by path for
        // both of its item lists.
        Engine.RegisterPrefab("ItemButton", delegate () { GameObject item = Go("Item"); item.AddComponent<Button>(); item.AddComponent<ItemBuyButton>(); return item; });
    }

    /// <summary>
    /// SetParent with worldPositionStays false makes x, y and z relative to the parent. With no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent == null ? null : parent.transform, false);
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    /// <summary>
    /// Makes a new named object with one T component on it and returns that component, not the
    /// object.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Go(name, parent, x, y, z).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Hidden objects start at scale zero and the rest at scale one. The tweenName is the name
    /// scripts tween it by; for example, BusParkMission shows "OpenBusDoor", which BuildInGame sets
    /// here.
    /// </summary>
    static GameObject Tween(string name, GameObject parent, string tweenName, bool hidden = false)
    {
        GameObject obj = Go(name, parent);
        obj.AddComponent<UITween>().tweenName = tweenName;
        obj.transform.localScale = hidden ? Vector3.zero : Vector3.one;
        return obj;
    }

    /// <summary>
    /// Returns the same object so it can be deactivated inside an expression.
    /// </summary>
    static GameObject Inactive(GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// ImageSlot fills valueImage with value / max and topLevelImage with topLevelValue / max, so
    /// both child images are needed before Init.
    /// </summary>
    static ImageSlot Slot(string name, GameObject parent)
    {
        ImageSlot slot = Add<ImageSlot>(name, parent);
        slot.valueImage = Add<Image>("Value", slot.gameObject);
        slot.topLevelImage = Add<Image>("TopLevel", slot.gameObject);
        return slot;
    }

    static void BuildCover()
    {
        Cover cover = Tween("Cover", null, "Cover", true).AddComponent<Cover>();
        cover.music = Add<Toggle>("Music", cover.gameObject);
        cover.sound = Add<Toggle>("Sound", cover.gameObject);
        Label("Close", Tween("Setting", null, "Setting", true), "Close");
        BuildChooser();
        ExitGame exit = Add<ExitGame>("ExitGame");
        Label("Question", exit.gameObject, "Quit the game?");
    }

    /// <summary>
    /// The Cover and the in-game scene each build their own chooser, each with three yes marks and
    /// three control types.
    /// </summary>
    static void BuildChooser()
    {
        CtrlChoose choose = Add<CtrlChoose>("CtrlChoose");
        GameObject root = choose.gameObject;
        choose.firstSetControlType = Label("FirstSetControlType", root, "Choose your controls").gameObject;
        choose.hasSetControlType = Go("HasSetControlType", root);
        choose.yess = new[] { Go("Yes1", root), Go("Yes2", root), Go("Yes3", root) };
        choose.controlTypes = new[] { Go("Type1", root), Go("Type2", root), Go("Type3", root) };
    }

    /// <summary>
    /// The Shop scene and the Garage both use this.
    /// </summary>
    static void BuildCoins()
    {
        Coins coins = Add<Coins>("Coins");
        coins.bg = coins.gameObject.AddComponent<Image>();
        coins.text = Label("Count", coins.gameObject);
        coins.addButton = Add<Button>("Add", coins.gameObject);
        coins.addButtonImage = coins.addButton.gameObject.AddComponent<Image>();
        coins.normalSprite = new Sprite { name = "CoinsBg" };
        coins.disableAddButtonSprite = new Sprite { name = "CoinsBgDisabled" };
        coins.separatedNumber = true;
    }

    static void BuildGarage()
    {
        Garage garage = Add<Garage>("Garage");
        GameObject root = garage.gameObject;
        garage.busSpace = Go("BusSpace", root).transform;
        garage.leftButton = Add<Button>("Left", root);
        garage.leftImage = garage.leftButton.gameObject.AddComponent<Image>();
        garage.rightButton = Add<Button>("Right", root);
        garage.rightImage = garage.rightButton.gameObject.AddComponent<Image>();
        garage.disableColor = new Color(0.5f, 0.5f, 0.5f);
        garage.enableColor = Color.white;
        // Three names, matching the three Car prefabs registered for the bus.
        garage.carsName = new[] { "City Bus", "Coach", "Double Decker" };
        garage.motorNameText = Label("Name", root);
        GameObject carLock = Tween("CarLock", root, "CarLock");
        garage.carNeedMoney = Label("Price", carLock);
        garage.CarNeedRealMoneyText = Label("RealPrice", carLock);
        GameObject upgrade = Tween("Upgrade", root, "Upgrade");
        garage.upgradeNeedMoney = Label("UpgradePrice", upgrade);
        garage.fullyUpgradeNeedRealMoneyText = Label("FullUpgradePrice", upgrade);
        garage.maxSpeedValue = 200;
        garage.speedInfo = Slot("Speed", root);
        garage.maxHandingValue = 10;
        garage.handingInfo = Slot("Handling", root);
        Add<Image>("PaintButton", root);
        Add<Image>("WheelButton", root);
        // Clicking an unlocked item in either list posts that list's notification name,
        // "ChangeColor" or "ChangeWheel".
        garage.paints = Add<ItemListCtrl>("Paints", Tween("PaintBanner", root, "PaintBanner"));
        garage.paints.notificationName = "ChangeColor";
        garage.wheels = Add<ItemListCtrl>("Wheels", Tween("WheelBanner", root, "WheelBanner"));
        garage.wheels.notificationName = "ChangeWheel";
        // Both lists share the one ItemButton prefab object. ItemListCtrl.CreatList instantiates
        // copies of it.
        garage.paints.itemPrefab = garage.wheels.itemPrefab = (GameObject)Resources.Load("ItemButton");
        // The panel starts inactive; DailyBonusCtrl.GetBonus deactivates it again after paying.
        garage.daily = Inactive(Label("Daily", null, "Daily bonus: 100").gameObject);
        garage.daily.AddComponent<DailyBonusCtrl>();
        BuildCoins();
        InfoWindowsCtrl info = Add<InfoWindowsCtrl>("InfoWindowsCtrl");
        // The window starts inactive. InfoWindowsCtrl.AddInfo activates it, and Yes and No close
        // it.
        info.window = Inactive(Go("Window", info.gameObject));
        info.infoText = Label("InfoText", info.window);
    }

    static void BuildInGame()
    {
        CarParkGameRule rule = Add<CarParkGameRule>("GameRule");
        // These are three of the five views below, the same three names the bus's
        // ArrowPositionList holds. Camera2 and Camera2Hospital therefore have no arrow position.
        rule.cameraList = new[] { "Camera1", "Camera3", "Camera4" };
        rule.useGetOff = true;
        rule.timeLeftRewardRatio = 0.1f;
        rule.followCamera = Add<SmoothFollow>("Camera");
        rule.followCamera.views = new[]
        {
            new SmoothFollow.CameraView { name = "Camera1", distance = 8, height = 3 },
            new SmoothFollow.CameraView { name = "Camera2", distance = 6, height = 4 },
            new SmoothFollow.CameraView { name = "Camera2Hospital", distance = 10, height = 5 },
            new SmoothFollow.CameraView { name = "Camera3", distance = 14, height = 8 },
            new SmoothFollow.CameraView { name = "Camera4", height = 1.5f, isFirstPerson = true },
        };

        CarParkUICtrl ui = Add<CarParkUICtrl>("UI");
        GameObject root = ui.gameObject;
        // Rule and UI refer to each other. BusParkMission reaches the skip button through
        // rule.uiCtrl.
        rule.uiCtrl = ui;
        ui.gameRule = rule;
        ui.gameTimeText = Label("Time", root);
        ui.speedText = Label("Speed", root);
        ui.goodText = Label("Passengers", root);
        ui.infoText = Label("Info", Tween("ShowInfo", root, "ShowInfo", true));
        Tween("UIDashboard", root, "UIDashboard");
        Tween("OpenBusDoor", root, "OpenBusDoor", true);
        // The button starts inactive. BusParkMission.Park turns it on one second after parking at
        // a stop that is not the final one.
        ui.skipButton = Inactive(Go("Skip", root)).AddComponent<Button>();
        ui.controlButtonsRoot = Go("Controls", root).transform;
        ui.ctrls = new[] { Go("Ctrl1", ui.controlButtonsRoot.gameObject), Go("Ctrl2", ui.controlButtonsRoot.gameObject), Go("Ctrl3", ui.controlButtonsRoot.gameObject) };
        ui.pause = Inactive(Tween("Pause", root, "Pause", true));
        ui.fail = Inactive(Tween("Fail", root, "Fail", true));
        // The tween names "win" and "winOver" are lower case, unlike their object names. Scripts
        // find them by the tween names exactly as written.
        ui.win = Inactive(Tween("Win", root, "win", true));
        // The win panel holds three rows of count, ratio and bonus (stars, time, passengers), plus
        // the total.
        ui.starCountText = Label("StarCount", ui.win);
        ui.starRatioText = Label("StarRatio", ui.win);
        ui.starBonusText = Label("StarBonus", ui.win);
        ui.timeCountText = Label("TimeCount", ui.win);
        ui.timeRatioText = Label("TimeRatio", ui.win);
        ui.timeBonusText = Label("TimeBonus", ui.win);
        ui.goodCountText = Label("GoodCount", ui.win);
        ui.goodRatioText = Label("GoodRatio", ui.win);
        ui.goodBonusText = Label("GoodBonus", ui.win);
        ui.totalBonus = Label("Total", ui.win);
        foreach (string star in new[] { "Star1", "Star2", "Star3" })
        {
            Tween(star, ui.win, star);
        }
        Tween("WinOver", ui.win, "winOver");
        Tween("ToBuyNewCar", ui.win, "ToBuyNewCar", true);
        Tween("RateOver", ui.win, "RateOver", true);
        ui.blackmask = Go("BlackMask", root);

        Go("ParkingLotArrow").AddComponent<ParkingLotArrow>();
        rule.trafficCtrlCenter = Add<TrafficCtrlCenter>("TrafficCtrlCenter");
        SoundsStmosphere sounds = Add<SoundsStmosphere>("SoundsStmosphere");
        sounds.getOffSounds = new[] { "GetOff1", "GetOff2" };
        sounds.getOffDistanceOffset = 0.68f;
        BuildChooser();
        Add<Renderer>("ColorDoor", null, -6, 0, 8).gameObject.AddComponent<ColorDoor>();

        // The trigger box of 4 by 2 by 6 centred at (10, 0, 0) spans x 8 to 12 and z -3 to 3. That
        // puts the player at (10, 0, -2) inside it and the car at x 12 on its edge.
        GameObject car = Go("Car", null, 12, 0, 0);
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCCCarControllerV2>().canControl = false;
        car.AddComponent<VehicleController>();
        GoUpTriger triger = Add<GoUpTriger>("GoUpTriger", null, 10, 0, 0);
        triger.car = car;
        BoxCollider zone = triger.gameObject.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(4, 2, 6);
        rule.player = Add<BoxCollider>("Player", null, 10, 0, -2).gameObject;

        // A 1-unit-thick box centred at y -0.5 has its top face at y 0, where everything else
        // stands. It spans -200 to 200 on x and z.
        BoxCollider ground = Add<BoxCollider>("Ground", null, 0, -0.5f, 0);
        ground.size = new Vector3(400, 1, 400);
        ground.gameObject.layer = GroundLayer;
    }

    /// <summary>
    /// The three bus prefabs come out identical except for their path keys.
    /// </summary>
    static GameObject BuildBus()
    {
        GameObject bus = Go("Bus");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<RCCCarControllerV2>();
        Go("CameraTarget", bus, 0, 1, 0);
        Go("CameraTarget2", bus, 1, 1, 0);

        BusRoadInfo road = bus.AddComponent<BusRoadInfo>();
        // BusParkMission walks boarders along these points in order, from GetIn0 beside the bus to
        // GetIn2 at (0, 0, 1). Leavers walk the get-off points and then the stop's own point.
        road.getInPoints = new[] { Go("GetIn0", bus, 1.8f, 0, 2).transform, Go("GetIn1", bus, 1.2f, 0, 2).transform, Go("GetIn2", bus, 0, 0, 1).transform };
        road.getOffPoints = new[] { Go("GetOff0", bus, 1.2f, 0, -2).transform, Go("GetOff1", bus, 2.2f, 0, -2).transform };
        road.getOffPoints[0].localRotation = Quaternion.Euler(0, 90, 0);

        ArrowPositionList arrows = bus.AddComponent<ArrowPositionList>();
        arrows.cameraNames = new[] { "Camera1", "Camera3", "Camera4" };
        // Each position pairs by index with cameraNames. CheckArrowPosiitonList re-parents the
        // arrow only for names in that list.
        arrows.positions = new[] { Go("Arrow1", bus, 0, 4, 2).transform, Go("Arrow3", bus, 0, 5, 2).transform, Go("Arrow4", bus, 0, 2, 3).transform };

        VehicleDetailControl detail = bus.AddComponent<VehicleDetailControl>();
        detail.cab = Go("Cab", bus);
        detail.steeringWheel = Go("SteeringWheel", detail.cab).transform;
        detail.headlights = Go("Headlights", bus);
        detail.warningLights = Go("WarningLights", bus);
        detail.engineRmpSlot = Slot("EngineRmp", bus);
        return bus;
    }

    static GameObject BuildPassenger()
    {
        GameObject passenger = Go("Passenger");
        passenger.AddComponent<Animator>();
        // A mask of 256 has only the ground layer's bit set.
        passenger.AddComponent<DancePeople>().groundLayer = 1 << GroundLayer;
        return passenger;
    }

    /// <summary>
    /// The bus starts at the origin facing +z; a stop's area is 6 by 12 around its centre, its passengers
    /// wait 4 to the right of it. Level 2 ends at a final stop.
    /// </summary>
    static GameObject BuildLevel(string name, bool withFinalStop)
    {
        LevelCreator level = Add<LevelCreator>(name);
        GameObject root = level.gameObject;
        level.startPoint = Go("StartPoint", root);
        // Map gets a LevelMap that points at this loader. LevelCreator.InstantiateLevel later
        // finds that LevelMap as currentLevelMap.
        PeoplePrefabLoader loader = Add<PeoplePrefabLoader>("PeopleLoader", Go("Map", root));
        loader.peoplePrefabs = new[] { (GameObject)Resources.Load("People/Passenger") };
        loader.transform.parent.gameObject.AddComponent<LevelMap>().peoplePrefabLoader = loader;

        level.startParkingLot = Add<ParkingLot>("StartLot", root);
        // In IsParkAreaInParkingLot an 8 by 8 box accepts |x| <= 4 and |z| <= 4, which puts the
        // entrance at z -4 and the exit at z 4 on its edges.
        level.startParkingLot.gameObject.AddComponent<BoxCollider>().size = new Vector3(8, 2, 8);
        level.startParkingLot.doorTrigger = Go("DoorTrigger", level.startParkingLot.gameObject);
        level.startParkingLot.entrance = Go("Entrance", level.startParkingLot.gameObject, 0, 0, -4).transform;
        level.startParkingLot.exit = Go("Exit", level.startParkingLot.gameObject, 0, 0, 4).transform;

        // InstantiateLevel drops the final point from the stop list, so on both levels Stop1 is
        // the last stop mission.
        BuildStop("Stop1", root, 16);
        if (withFinalStop)
        {
            // BusParkMission.Park compares its gameObject with this field to tell the final stop
            // apart. On Level1 the field stays null.
            level.finalPoint = BuildStop("FinalPoint", root, 32).gameObject;
        }
        return root;
    }

    static BusParkMission BuildStop(string name, GameObject level, float z)
    {
        BusParkMission stop = Add<BusParkMission>(name, level, 0, 0, z);
        // Update parks the bus when it is within ±3 on x and ±6 on z of the centre. For Stop1 at z
        // 16 that is z 10 to 22.
        stop.gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 2, 12);
        // Passengers line up from here along the area's right, one peopleSpacing apart.
        // getOffPoint is left unset here; SetGetOffPeoplePosition points it at this area.
        stop.peopleArea = Go("People", stop.gameObject, 4, 0, 0).transform;
        return stop;
    }
}

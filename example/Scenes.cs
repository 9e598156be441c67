/*
 * Fills the engine's scene table with one builder per scene name. Each builder creates that
 * scene's objects in code and sets their fields as an inspector would. Engine.Load runs a builder
 * after destroying the previous scene and only then wakes what was built, so every field set here
 * is in place before any Awake runs. Small helpers make plain objects, UI objects with a
 * RectTransform, text labels, and objects hidden from the start. Cars is shared by the garage and
 * the level scenes, and Level builds both race levels and free ride from a single track count.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as the editor's scene files would, and names it for LoadLevel.
/// </summary>
public static class Scenes {

	public static void Register() {
		// These keys are the names that loading accepts; Program loads "start" first, and
		// Engine.Load throws KeyNotFoundException for any name not registered here.
		Engine.Scenes["start"] = Start;
		Engine.Scenes["menu"] = Menu;
		Engine.Scenes["levels"] = Levels;
		Engine.Scenes["garage"] = Garage;
		Engine.Scenes["loading"] = Loading;
		// The "ads" scene holds a single object whose AdsRunAtStart is set to the Quit location;
		// the menu's exit and Escape both lead here.
		Engine.Scenes["ads"] = () => Obj("Exit", null, typeof(AdsRunAtStart)).GetComponent<AdsRunAtStart>().loc = Location.Quit;
		// level1 gets one track and level2 two; freeride gets none.
		Engine.Scenes["level1"] = () => Level(1);
		Engine.Scenes["level2"] = () => Level(2);
		Engine.Scenes["freeride"] = () => Level(0);
	}

	static GameObject Obj(string name, GameObject parent, params Type[] components) {
		GameObject o = new GameObject(name, components);
		// With no parent the object stays a root. Passing false keeps its local position, rotation
		// and scale as they are rather than its world ones.
		if (parent) {
			o.transform.SetParent(parent.transform, false);
		}
		return o;
	}

	static GameObject Ui(string name, GameObject parent, params Type[] components) {
		// Listing RectTransform makes the GameObject constructor give the object a RectTransform
		// as its transform instead of adding a second component.
		return Obj(name, parent, [typeof(RectTransform), .. components]);
	}

	static GameObject Label(string name, GameObject parent, string text) {
		GameObject label = Ui(name, parent, typeof(Text));
		label.GetComponent<Text>().text = text;
		return label;
	}

	static GameObject Hidden(GameObject o) {
		// Deactivated before the builder returns, so Load's wake-up skips it; its scripts get
		// Awake and OnEnable only when something activates it.
		o.SetActive(false);
		return o;
	}

	static GameObject MainObject(params Type[] scripts) {
		GameObject main = Obj("MAIN", null, scripts);
		main.tag = "MAIN";
		return main;
	}

	static void Start() {
		// The start scene holds only this object; every field is set before Load wakes it.
		AdsManager ads = Obj("AdsManager", null, typeof(AdsManager)).GetComponent<AdsManager>();
		ads.unityadsGameId = "1000001";
		ads.bundleVersion = "1.0";
		ads.adcolonyAppId = "app0001";
		ads.adcolonyZone = "vz0001";
		ads.adcolonyZoneV4VC = "vz0002";
		ads.unityadsZoneV4VC = "rewardedVideo";
		ads.adsInMainMenu = ads.adsInGarage = ads.adsInPreview = true;
		ads.adsAtPause = ads.adsAtMissionEnd = ads.adsAtQuit = true;
		ads.autoLoadNextScene = true;
		ads.levelName = "menu";
		// Engine.Prefab takes the Chartboost object out of the scene, so it gets no callbacks
		// until it is instantiated.
		ads.chartboostPrefab = Engine.Prefab(Obj("Chartboost", null, typeof(Chartboost)));
	}

	static void Menu() {
		// One MAIN object carries the menu controller, its ad trigger and the Escape handler. The
		// level fields below name scenes registered in Register.
		MainMenuController menu = MainObject(typeof(MainMenuController), typeof(AdsRunAtStart), typeof(ExitByEscBtn)).GetComponent<MainMenuController>();
		menu.menuGUI = Ui("MenuGUI", null);
		// The options panel starts hidden and the menu panel visible.
		menu.optionsGUI = Hidden(Ui("OptionsGUI", null));
		menu.playLevel = "levels";
		menu.freeRideLevel = "freeride";
		menu.garageLevel = "garage";
		menu.exitLevel = "ads";
		menu.bundleIdentifier = "com.example.cargame";
		menu.socialGroupLink = "https://example.com/cargame-group";
		menu.GetComponent<AdsRunAtStart>().loc = Location.MainMenu;
		menu.GetComponent<ExitByEscBtn>().levelName = "ads";
		Obj("Banner", null, typeof(Reklama), typeof(Collider)).GetComponent<Reklama>().url = "https://example.com/banner";
		// Showcase is an empty object that only serves as the orbit camera's target.
		Orbit(Obj("Showcase", null).transform);
	}

	static void Orbit(Transform target) {
		GameObject camera = Obj("Camera", null, typeof(Camera), typeof(MouseOrbitImproved));
		// Tilted 20 degrees about X before MouseOrbitImproved first runs.
		camera.transform.rotation = Quaternion.Euler(20, 0, 0);
		MouseOrbitImproved orbit = camera.GetComponent<MouseOrbitImproved>();
		orbit.target = target;
		orbit.useTouch = true;
		orbit.pinchSpeed = 0.1f;
	}

	static void Levels() {
		SelectLevelController select = MainObject(typeof(SelectLevelController), typeof(ExitByEscBtn)).GetComponent<SelectLevelController>();
		// Hidden at first, while the "Select level" label is shown.
		select.loadingLbl = Hidden(Label("LoadingLbl", null, "Loading..."));
		select.selectLevelLbl = Label("SelectLevelLbl", null, "Select level");
		select.GetComponent<ExitByEscBtn>().levelName = "menu";
		// Level1 sits at x = -150 and is unlocked. Level2 sits at x = 150 and is locked, with
		// level1 as its opening level.
		LevelButton("Level1", "level1", -150, null);
		LevelButton("Level2", "level2", 150, "level1");
	}

	static void LevelButton(string name, string levelName, float x, string openingLevelName) {
		GameObject button = Ui(name, null, typeof(Button), typeof(Level));
		// Every level button gets this tag.
		button.tag = "LevelButton";
		button.transform.localPosition = new Vector3(x, 0, 0);
		Level level = button.GetComponent<Level>();
		level.levelName = levelName;
		// Locked only when an opening level is given.
		level.isLocked = openingLevelName != null;
		// Kept non-null because the object's string fields are already empty rather than null when
		// the component is added.
		level.openingLevelName = openingLevelName ?? string.Empty;
		// Each button gets an empty Lock child.
		Ui("Lock", button);
	}

	/// <summary>
	/// The three cars, in the garage's order: the first free, the others locked with a price.
	/// </summary>
	static GameObject[] Cars() {
		// The price index matches the car index: car 0 is free and unlocked, cars 1 and 2 are
		// locked at 1000 and 3000.
		int[] prices = { 0, 1000, 3000 };
		GameObject[] cars = new GameObject[prices.Length];
		for (int i = 0; i < cars.Length; i++) {
			// Every car is tagged Player, so Commands.Car picks the first active one.
			cars[i] = Obj("Car" + i, null, typeof(CarLocked), typeof(Rigidbody), typeof(Collider), typeof(MeshRenderer));
			cars[i].tag = "Player";
			cars[i].GetComponent<CarLocked>().carLocked = i > 0;
			cars[i].GetComponent<CarLocked>().carPrice = prices[i];
		}
		return cars;
	}

	static void Garage() {
		// A single MAIN object carries the garage logic, its GUI, the player's money and the ad
		// trigger, so messages sent to MAIN reach all four.
		GameObject main = MainObject(typeof(GarageController), typeof(GarageGUIController), typeof(PlayerMoney), typeof(AdsRunAtStart));
		GameObject[] cars = Cars();
		main.GetComponent<GarageController>().cars = cars;
		main.GetComponent<AdsRunAtStart>().loc = Location.Garage;
		GarageGUIController gui = main.GetComponent<GarageGUIController>();
		gui.selectBtn = Ui("SelectBtn", null, typeof(Button));
		gui.selectLbl = Label("SelectLbl", null, "Selected");
		// The price label is nested inside PricePanel, not at the root.
		gui.priceLbl = Label("PriceLbl", Ui("PricePanel", null), string.Empty);
		gui.buyBtn = Ui("BuyBtn", null, typeof(Button));
		gui.lockIcon = Ui("LockIcon", null);
		// All four dialogs start hidden.
		gui.dialogBuying = Hidden(Ui("DialogBuying", null));
		gui.dialogNoMoney = Hidden(Ui("DialogNoMoney", null));
		gui.dialogNoVideo = Hidden(Ui("DialogNoVideo", null));
		gui.dialogFreeCoins = Hidden(Ui("DialogFreeCoins", null));
		// The field takes the Text component, not the object.
		gui.moneyTxt = Label("MoneyTxt", null, string.Empty).GetComponent<Text>();
		// The orbit camera starts on car 0, the first in the garage's order.
		Orbit(cars[0].transform);
	}

	static void Loading() {
		GameObject preview = Obj("PreviewSceneController", null, typeof(LevelLoader), typeof(AdsRunAtStart));
		// The preview object carries the level loader and an ad trigger with the Preview location.
		preview.GetComponent<LevelLoader>().readLevelFromPrefs = true;
		preview.GetComponent<AdsRunAtStart>().loc = Location.Preview;
	}

	/// <summary>
	/// A level with that many tracks; with none it is free ride, where the timer counts up.
	/// </summary>
	static void Level(int trackCount) {
		// One MAIN object carries the race logic, the GUI, the timer, the money and the follow
		// camera; CarCamera gets SetCar and ChangeCam from GameController there.
		GameObject main = MainObject(typeof(GameController), typeof(GUIController), typeof(Timer), typeof(PlayerMoney), typeof(CarCamera));
		GameController game = main.GetComponent<GameController>();
		game.startPoint = Obj("Spawn", null).transform;
		game.cars = Cars();
		// The same 60 s, 100 and 500 that Track gives each track.
		game.timeToWin = 60;
		game.rewardForCheckpoint = 100;
		game.rewardForWin = 500;
		// The timer's test mode is on only in free ride, where the track count is zero.
		main.GetComponent<Timer>().testMode = trackCount == 0;
		CarCamera follow = main.GetComponent<CarCamera>();
		follow.cameraTransform = Obj("Camera", null, typeof(Camera)).transform;
		// Offsets on the car's own axes: (0, 3, -8) is behind and above, (0, 1.5, 0.5) is close
		// in, and (0, 25, -5) is high up. ChangeCam cycles through them in this order.
		follow.viewpoints = new Vector3[] { new Vector3(0, 3, -8), new Vector3(0, 1.5f, 0.5f), new Vector3(0, 25, -5) };

		GUIController gui = main.GetComponent<GUIController>();
		gui.controlGUICommon = Ui("ControlGUICommon", null);
		// All three control layouts start hidden, and the three toggles that choose between them
		// are children of SelectControl.
		gui.controlGUI1 = Hidden(Ui("ControlGUI1", null));
		gui.controlGUI2 = Hidden(Ui("ControlGUI2", null));
		gui.controlGUI3 = Hidden(Ui("ControlGUI3", null));
		gui.selectControl = Ui("SelectControl", null, typeof(ToggleControls));
		ToggleControls toggles = gui.selectControl.GetComponent<ToggleControls>();
		toggles.toggleGSensor = Ui("ToggleGSensor", gui.selectControl, typeof(Toggle));
		toggles.toggleArrows = Ui("ToggleArrows", gui.selectControl, typeof(Toggle));
		toggles.toggleWheel = Ui("ToggleWheel", gui.selectControl, typeof(Toggle));
		// Pause GUI starts hidden, so its AdsRunAtStart with the Pause location wakes only when
		// the pause screen is shown.
		gui.pauseGUI = Hidden(Ui("PauseGUI", null, typeof(AdsRunAtStart)));
		gui.pauseGUI.GetComponent<AdsRunAtStart>().loc = Location.Pause;
		gui.gameOverGUI = Hidden(Ui("GameOverGUI", null));
		gui.messagesGUI = Ui("MessagesGUI", null);
		// The message label starts hidden inside a visible MessagesGUI.
		gui.messages = Hidden(Label("Messages", gui.messagesGUI, string.Empty));
		gui.hudGUI = Ui("HudGUI", null);
		gui.cpCounter = Label("CpCounter", gui.hudGUI, string.Empty);
		gui.timer = Label("Timer", gui.hudGUI, string.Empty);
		gui.money = Label("Money", gui.hudGUI, string.Empty);
		gui.hudFreeRide = Ui("HudFreeRide", gui.hudGUI);
		// The race HUD slides with TranslatingPanel at speed 200 and hides after 2 s.
		gui.hudRace = Ui("HudRace", gui.hudGUI, typeof(TranslatingPanel));
		TranslatingPanel slide = gui.hudRace.GetComponent<TranslatingPanel>();
		slide.translateSpeed = 200;
		slide.threshold = 100;
		slide.delayBeforeHide = 2;
		// Starts raised by the threshold, 100 on y.
		gui.hudRace.transform.localPosition = new Vector3(0, slide.threshold, 0);
		gui.briefing = Hidden(Ui("Briefing", null));
		Ui("Image", gui.briefing, typeof(Image));
		gui.restartBtn = Ui("RestartBtn", null, typeof(Button));
		// Both message objects are prefabs kept out of the scene; each clone is a UI Text with its
		// script.
		gui.floatingMessages = Engine.Prefab(Ui("FloatingMessage", null, typeof(Text), typeof(FloatingMessages)));
		gui.expandingMessages = Engine.Prefab(Ui("ExpandingMessage", null, typeof(Text), typeof(ExpandingMessages)));
		// Set on the prefab, so each instantiated copy takes this colour when its public fields
		// are copied.
		gui.expandingMessages.GetComponent<ExpandingMessages>().color = new Color(1, 0.8f, 0, 1);

		// With a track count of zero the array is empty.
		game.track = new Track[trackCount];
		for (int n = 0; n < trackCount; n++) {
			// Tracks hide after completion only when there is more than one.
			game.track[n] = Track(n, trackCount > 1);
		}

		Obj("Arrow", null, typeof(CarArrow));
		// Trees stand at x = -20, -40 and -60, all at z = 15.
		for (int i = 1; i <= 3; i++) {
			Obj("Tree" + i, null, typeof(Trees)).transform.position = new Vector3(-20 * i, 0, 15);
		}
		// Traffic1 moves along its path and carries the TrafficAuto1 car as a child.
		GameObject traffic = Obj("Traffic1", null, typeof(TrafficMove), typeof(PathMover));
		traffic.transform.position = new Vector3(0, 0, 60);
		traffic.GetComponent<TrafficMove>().maxRange = 80;
		PathMover path = traffic.GetComponent<PathMover>();
		path.speed = 5;
		// A 40 by 40 square that starts at Traffic1's own position, (0, 0, 60).
		path.waypoints = new Vector3[] { new Vector3(0, 0, 60), new Vector3(40, 0, 60), new Vector3(40, 0, 100), new Vector3(0, 0, 100) };
		Obj("TrafficAuto1", traffic, typeof(TrafficAuto), typeof(MeshRenderer), typeof(Collider));
	}

	/// <summary>
	/// Track N: its start point, its done icon and its checkpoints, 60 s to win, 100 a checkpoint
	/// and 500 a win.
	/// </summary>
	static Track Track(int n, bool hideAfterComplete) {
		string name = "Track" + n;
		GameObject root = Obj(name, null, typeof(Track));
		// Track roots are spaced 100 apart on x: track 0 at 100, track 1 at 200.
		root.transform.position = new Vector3(100 * (n + 1), 0, 0);
		Track track = root.GetComponent<Track>();
		track.trackNum = n;
		track.image = new Sprite(name + "Picture");
		track.timeToWin = 60;
		track.rewardForCheckpoint = 100;
		track.rewardForWin = 500;
		track.hideAfterComplete = hideAfterComplete;
		// The ChooseRace point sits directly under the root at index 0, outside the Checkpoints
		// group, and gets no marker.
		track.startPoint = Checkpoint(name + "Enter", root, CheckpointType.ChooseRace, 0).transform;
		track.completedCheckIcon = Obj(name + "Done", root, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// The race points are grouped under one Checkpoints object in index order: Start 1, CP1 2,
		// CP2 3, Finish 4.
		GameObject checkpoints = Obj(name + "Checkpoints", root, typeof(Checkpoints));
		track.checkpoints = checkpoints.transform;
		Checkpoint(name + "Start", checkpoints, CheckpointType.StartLine, 1);
		Checkpoint(name + "CP1", checkpoints, CheckpointType.Checkpoint, 2);
		Checkpoint(name + "CP2", checkpoints, CheckpointType.Checkpoint, 3);
		Checkpoint(name + "Finish", checkpoints, CheckpointType.FinishLine, 4);
		return track;
	}

	static GameObject Checkpoint(string name, GameObject parent, CheckpointType type, int index) {
		GameObject point = Obj(name, parent, typeof(Checkpoint), typeof(MeshRenderer), typeof(Collider));
		// Index n sits at local z = 20n and is turned 90n degrees about y; Finish (4) lands at z =
		// 80 with a 360 degree turn, the same as none.
		point.transform.localPosition = new Vector3(0, 0, 20 * index);
		point.transform.localRotation = Quaternion.Euler(0, 90 * index, 0);
		point.GetComponent<Checkpoint>().checkpointType = type;
		point.GetComponent<Checkpoint>().index = index;
		// Every type but ChooseRace gets a child marker with Rotate at speed 90 about the up axis.
		if (type != CheckpointType.ChooseRace) {
			Rotate marker = Obj(name + "Marker", point, typeof(MeshRenderer), typeof(Rotate)).GetComponent<Rotate>();
			marker.speed = 90;
			marker.direction = Vector3.up;
		}
		return point;
	}
}

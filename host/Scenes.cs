// The host's part of Unity: the two scenes and the prefabs, built in code with the game's own classes and
// the values of its own defaults where it has them. No art: sprites are blank placeholders.
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Every item built by Button goes on this layer, and the player's uiLayerMask, 1 &lt;&lt; 5 or
	/// 32, selects this layer alone.
	/// </summary>
	public const int UILayer = 5;
	/// <summary>
	/// Given to the fuel cell's pivot children; 2 is Unity's built-in Ignore Raycast layer.
	/// </summary>
	public const int IgnoreRaycastLayer = 2;

	/// <summary>Registers "Main" and "Game" with the engine; the leaderboard is asked at leaderboardUrl.</summary>
	public static void Register(string leaderboardUrl)
	{
		// Builders run when a scene loads, not here; Main's closure keeps the URL, while Game's
		// needs none.
		Engine.RegisterScene("Main", () => BuildMain(leaderboardUrl));
		Engine.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// The parent is set before localPosition so the position is taken relative to it; a null
	/// parent puts the object at the world root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Returns the new component; its GameObject is reached through .gameObject.
	/// </summary>
	static T Add<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		return Obj(name, parent, position).AddComponent<T>();
	}

	static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		var mesh = Add<tk2dTextMesh>(name, parent, new Vector3(x, y, 0));
		mesh.text = text;
		return mesh;
	}

	static tk2dSprite Sprite(string name, Transform parent, float x, float y)
	{
		return Add<tk2dSprite>(name, parent, new Vector3(x, y, 0));
	}

	/// <summary>A tappable item on the UI layer, with a collider the UI camera's ray can hit.</summary>
	static tk2dUIItem Button(string name, Transform parent, float x, float y)
	{
		// The 160 by 80 box, centred on the item, leaves a gap of 20 between buttons laid 100
		// apart, as Play, Score and Premium are.
		var item = Add<tk2dUIItem>(name, parent, new Vector3(x, y, 0));
		item.gameObject.layer = UILayer;
		item.gameObject.AddComponent<BoxCollider>().size = new Vector3(160, 80, 10);
		return item;
	}

	/// <summary>
	/// Every animation lasts 0.3 s, eases out going forward and in on reverse, and updates
	/// independently of the time scale, so it still plays while Time.timeScale is 0.
	/// </summary>
	static T Control<T>(GameObject go, HTSequenceId id, HTAnimType type) where T : HTControl
	{
		var control = go.AddComponent<T>();
		control.animationName = id;
		control.animationType = type;
		control.duration = 0.3f;
		control.easeType = EaseType.EaseOutQuad;
		control.reverseEaseType = EaseType.EaseInQuad;
		control.updateType = UpdateType.TimeScaleIndependentUpdate;
		return control;
	}

	/// <summary>A hidden panel whose background fades in with its own sequence id.</summary>
	static T Panel<T>(string name, Transform root, HTSequenceId id) where T : UIPanel
	{
		// The Background animates From transparent white to its own colour; its name is the one
		// Program.Screen leaves out of the sprite list.
		var panel = Add<T>(name, root, Vector3.zero);
		panel.panelId = id;
		Control<HTFadeAnimation>(Sprite("Background", panel.transform, 0, 0).gameObject, id, HTAnimType.From).targetColor = new Color(1, 1, 1, 0);
		// Each panel starts inactive.
		panel.gameObject.SetActive(false);
		return panel;
	}

	static void BuildMain(string leaderboardUrl)
	{
		var root = new GameObject("UI");
		var uiCamera = root.AddComponent<Camera>();
		// The orthographic size is half the view's height, so one world unit is one screen pixel.
		uiCamera.orthographicSize = Screen.height / 2f;
		var ui = root.AddComponent<UIController>();
		ui.htSequence = root.AddComponent<HTSequence>();
		// The current id starts at the main menu, the panel Program.OpenPanel reports first.
		ui.currentPanelId = HTSequenceId.MainMenuScreen;
		var panels = new List<UIPanel>();
		var t = root.transform;

		var main = Panel<MainScreen>("MainMenu", t, HTSequenceId.MainMenuScreen);
		main.txtUserName = Text("UserName", main.transform, 0, 200, "");
		// The user name slides in From 200 units above its place.
		Control<HTMoveAnimation>(main.txtUserName.gameObject, HTSequenceId.MainMenuScreen, HTAnimType.From).positionOffset = new Vector3(0, 200, 0);
		main.btnPlay = Button("Play", main.transform, 0, 0);
		main.btnScore = Button("Score", main.transform, 0, -100);
		main.btnBuyPremium = Button("Premium", main.transform, 0, -200);
		panels.Add(main);

		var nick = Panel<NickScreen>("Nick", t, HTSequenceId.NickScreen);
		Text("Title", nick.transform, 0, 200, "Enter your nickname");
		nick.txtNickInput = Text("NickInput", nick.transform, 0, 60, "");
		// The input button sits on the nickname text at (0, 60), so a tap on the text hits it.
		nick.btninput = Button("Input", nick.transform, 0, 60);
		nick.btnDone = Button("Done", nick.transform, 0, -100);
		panels.Add(nick);

		var game = Panel<GameScreen>("GamePlay", t, HTSequenceId.GamePlayScreen);
		game.speedCounter = Text("Speed", game.transform, -400, 280, "0");
		game.distanceCounter = Text("Distance", game.transform, 0, 280, "0");
		game.whiteScreen = Sprite("WhiteFlash", game.transform, 0, 0);
		// Both flashes are scaled 960 by 640 to cover the screen.
		game.whiteScreen.transform.localScale = new Vector3(960, 640, 1);
		game.lifeScreen = Sprite("LifeFlash", game.transform, 0, 0);
		game.lifeScreen.transform.localScale = new Vector3(960, 640, 1);
		// Three lives, 40 apart along the top left.
		game.lifeSprites = new[] { Sprite("Life1", game.transform, -440, 220), Sprite("Life2", game.transform, -400, 220), Sprite("Life3", game.transform, -360, 220) };
		game.btnPause = Button("Pause", game.transform, 420, 280);
		game.battery = Add<BatteryController>("Battery", game.transform, new Vector3(300, 280, 0));
		game.battery.batteryOutline = Sprite("BatteryOutline", game.battery.transform, 0, 0);
		game.battery.batteryFill = Sprite("BatteryFill", game.battery.transform, 0, 0);
		// Thresholds rise in order: a fill of 0.45 is past 0.3 but not 0.6, so it takes yellow.
		game.battery.batteryColors = new[]
		{
			new BatteryColor { percentage = 0, color = new Color(1, 0, 0) },
			new BatteryColor { percentage = 0.3f, color = new Color(1, 1, 0) },
			new BatteryColor { percentage = 0.6f, color = new Color(0, 1, 0) }
		};
		panels.Add(game);

		var pause = Panel<PauseScreen>("Pause", t, HTSequenceId.PauseScreen);
		Text("Title", pause.transform, 0, 200, "PAUSED");
		pause.btnResume = Button("Resume", pause.transform, 0, 0);
		pause.btnQuit = Button("Quit", pause.transform, 0, -100);
		panels.Add(pause);

		var over = Panel<GameOverScreen>("GameOver", t, HTSequenceId.GameOverScreen);
		// Both titles share one place at (0, 220).
		over.titleSystemFailure = Text("SystemFailure", over.transform, 0, 220, "SYSTEM FAILURE").gameObject;
		over.titleRecord = Text("Record", over.transform, 0, 220, "NEW RECORD!").gameObject;
		// The record title grows From scale zero.
		Control<HTScaleAnimation>(over.titleRecord, HTSequenceId.GameOverScreen, HTAnimType.From).scale = Vector3.zero;
		over.txtDistance = Text("Distance", over.transform, 0, 120, "");
		over.btnRetry = Button("Retry", over.transform, 0, 0);
		over.btnBack = Button("Back", over.transform, 0, -100);
		over.btnWatchReplay = Button("WatchReplay", over.transform, 0, -200);
		panels.Add(over);

		var score = Panel<ScoreScreen>("Score", t, HTSequenceId.ScoreScreen);
		score.txtDistance = Text("Best", score.transform, -200, 250, "");
		score.txtRank = Text("Rank", score.transform, 200, 250, "");
		score.loadingIcon = Sprite("LoadingIcon", score.transform, 0, 0).gameObject;
		score.scrollableArea = Add<tk2dUIScrollableArea>("Rows", score.transform, new Vector3(0, 180, 0));
		score.scrollableArea.contentContainer = Obj("Content", score.scrollableArea.transform, Vector3.zero);
		score.leaderboardItemPrefab = Row();
		score.btnClose = Button("Close", score.transform, 400, -280);
		panels.Add(score);

		var premium = Panel<PremiumScreen>("Premium", t, HTSequenceId.PremiumScreen);
		Text("Title", premium.transform, 0, 200, "Go Premium: no ads");
		premium.btnBuy = Button("Buy", premium.transform, 0, 0);
		premium.btnRestore = Button("Restore", premium.transform, 0, -100);
		// Score and Premium put Close at the same corner; a click finds the open panel's Close
		// before the other.
		premium.btnClose = Button("Close", premium.transform, 400, -280);
		panels.Add(premium);

		var tutorial = Panel<TutorialScreen>("Tutorial", t, HTSequenceId.TutorialScreen);
		tutorial.tutorialText = Text("Help", tutorial.transform, 0, 100, "Steer: left/right or touch a screen half. Jump to the far wall: Space.");
		tutorial.btnClose = Button("Close", tutorial.transform, 0, -200);
		panels.Add(tutorial);

		var loading = Panel<LoadingScreen>("Loading", t, HTSequenceId.LoadingScreen);
		Text("Title", loading.transform, 0, 0, "Loading...");
		panels.Add(loading);

		// Program.OpenPanel looks a panel up by its id, not by its place in this array.
		ui.panels = panels.ToArray();
		// Moved back to z -100, the camera looks along +z at the panels at z 0.
		uiCamera.transform.localPosition = new Vector3(0, 0, -100);

		new GameObject("GameSettings").AddComponent<GameSettings>();
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
		new GameObject("LeaderBoardController").AddComponent<LeaderBoardController>();
		// AddComponent runs Awake at once, so the URL is set after Awake and before any request
		// can be made.
		new GameObject("LeaderBoardManager").AddComponent<LeaderBoardManager>().serverUrl = leaderboardUrl;
		new GameObject("iAdsController").AddComponent<iAdsController>();
		new GameObject("UnityAdsController").AddComponent<UnityAdsController>();
		var crate = new GameObject("Crate");
		crate.AddComponent<MeshRenderer>();
		crate.AddComponent<shaderGlow>();
		new GameObject("enciende").AddComponent<enciende>().elCubo = crate;
	}

	/// <summary>
	/// Texts at x -300, 0 and 300 hold rank, player and score; the row is built once and made a
	/// prefab.
	/// </summary>
	static LeaderboardItem Row()
	{
		var row = new GameObject("Row").AddComponent<LeaderboardItem>();
		row.txtRank = Text("RowRank", row.transform, -300, 0, "");
		row.txtPlayer = Text("RowPlayer", row.transform, 0, 0, "");
		row.txtScore = Text("RowScore", row.transform, 300, 0, "");
		Engine.MakePrefab(row.gameObject);
		return row;
	}

	/// <summary>A section of three path nodes 50 apart, each turning by yaw degrees; the last only joins the next section.</summary>
	static RoadSection Section(string name, RoadSectionDirection direction, float yaw)
	{
		// Nodes are 50 apart, the spacing RoadSpawnController divides by; with yaw 4, Node1 is at
		// (0, 0, 50) turned 4° and Node2 at about (3.49, 0, 99.88) turned 8°.
		var section = new GameObject(name).AddComponent<RoadSection>();
		section.direction = direction;
		section.gameObject.AddComponent<MeshRenderer>();
		section.pathNodes = new Transform[3];
		Vector3 position = Vector3.zero;
		for (int i = 0; i < 3; i++)
		{
			var node = Obj("Node" + i, section.transform, position).transform;
			node.localRotation = Quaternion.Euler(0, yaw * i, 0);
			section.pathNodes[i] = node;
			// The step is taken along the node's own heading, so each further node bends by a
			// further yaw.
			position = position + node.localRotation * new Vector3(0, 0, 50);
		}
		Engine.MakePrefab(section.gameObject);
		return section;
	}

	/// <summary>
	/// Straight, Left and Right in that order; Left turns by -yaw and Right by +yaw, a positive
	/// turn about Y being to the right in Unity.
	/// </summary>
	static RoadSectionData Data(string name, float yaw)
	{
		var data = new RoadSectionData { name = name };
		data.roadSections.Add(Section(name + "Straight", RoadSectionDirection.Straight, 0));
		data.roadSections.Add(Section(name + "Left", RoadSectionDirection.Left, -yaw));
		data.roadSections.Add(Section(name + "Right", RoadSectionDirection.Right, yaw));
		return data;
	}

	/// <summary>A trigger piece on a tunnel object's pivot, at the tube's wall below the axis, turned by angle.</summary>
	static GameObject WallPiece(string name, Transform pivot, float angle, Vector3 size)
	{
		// The offset (0, -85, 0) turns with the piece: at 0 it hangs 85 below the pivot, at 90 it
		// sits at (85, 0, 0), keeping the vehicle's radius with its local up toward the axis.
		var piece = Obj(name, pivot, Quaternion.Euler(0, 0, angle) * new Vector3(0, -85, 0));
		piece.transform.localRotation = Quaternion.Euler(0, 0, angle);
		var box = piece.AddComponent<BoxCollider>();
		box.size = size;
		// A trigger reports overlaps without pushing the vehicle.
		box.isTrigger = true;
		piece.AddComponent<MeshRenderer>();
		piece.AddComponent<CollisionDetector>();
		return piece;
	}

	/// <summary>
	/// A tunnel object's pieces hang under a Pivot child at the object's origin.
	/// </summary>
	static T Tunnel<T>(string name) where T : TunnelObject
	{
		var tunnelObject = new GameObject(name).AddComponent<T>();
		tunnelObject.pivot = Obj("Pivot", tunnelObject.transform, Vector3.zero).transform;
		return tunnelObject;
	}

	static MultiPlacement.Placement Placement(float activatingDistance, float spacing, params float[] angles)
	{
		return new MultiPlacement.Placement { activatingDistance = activatingDistance, spacing = spacing, angles = angles };
	}

	static void BuildGame()
	{
		var root = new GameObject("Game").transform;
		Obj("GameManager", root, Vector3.zero).AddComponent<GameManager>();

		// Gentle turns 4° per node, Sharp 8°.
		var dataA = Data("Gentle", 4);
		var dataB = Data("Sharp", 8);
		// After Gentle, Gentle has probability 2 and Sharp its default; after Sharp only Gentle
		// follows. RoadSpawnController.CreatePools follows these links from dataA, pools both and
		// skips the link back.
		dataA.probabilities = new[] { new RoadSectionProbability { roadData = dataA, probability = 2 }, new RoadSectionProbability { roadData = dataB } };
		dataB.probabilities = new[] { new RoadSectionProbability { roadData = dataA } };
		Engine.LoadAsset(dataA);
		Engine.LoadAsset(dataB);

		var road = Add<RoadBuilder>("RoadBuilder", root, Vector3.zero);
		road.uniSplineComp = road.GetComponent<UniSplineComponent>();
		road.roadSectionData = dataA;
		road.pattern = new[] { 0, 0, 1, 0, 2, 0, 0, 1, 1, 0, 2, 2, 0 };

		var block = Tunnel<Obstacle>("Block");
		WallPiece("Box", block.pivot, 0, new Vector3(60, 40, 20));
		// Before distance 8000, GetPlacement picks among the four single blocks at 0, 90, -90 and
		// 180°, a quarter each; from 8000 a fifth lays three blocks at 0, 120 and 240°, at offsets
		// d, d+150 and d+300.
		block.gameObject.AddComponent<MultiPlacement>().placements = new[]
		{
			Placement(0, 0, 0), Placement(0, 0, 90), Placement(0, 0, -90), Placement(0, 0, 180), Placement(8000, 150, 0, 120, 240)
		};
		var ring = Tunnel<ObstacleController>("Ring");
		ring.activatingDistance = 6000;
		ring.obstacles = new GameObject[10];
		// Ten segments 36° apart, from 0 to 324, go right round the tube.
		for (int i = 0; i < 10; i++)
			ring.obstacles[i] = WallPiece("Segment" + i, ring.pivot, i * 36, new Vector3(30, 30, 20));
		ring.gameObject.AddComponent<MultiPlacement>().placements = new[] { Placement(0, 0, 0) };
		// Both prefabs go in the obstacle list, and RoadSpawnController makes one pool for each
		// entry.
		Add<ObstacleBuilder>("ObstacleBuilder", root, Vector3.zero).obstacles = new List<Obstacle> { Engine.MakePrefab(block.gameObject).GetComponent<Obstacle>(), Engine.MakePrefab(ring.gameObject).GetComponent<Obstacle>() };

		var cell = Tunnel<FuelCell>("FuelCell");
		cell.pickupSFX = cell.gameObject.AddComponent<AudioSource>();
		// The two holders sit 85 and 40 below the axis.
		cell.CenteredPivot = Obj("Centered", cell.pivot, new Vector3(0, -85, 0)).transform;
		cell.NonCenteredPivot = Obj("NonCentered", cell.pivot, new Vector3(0, -40, 0)).transform;
		cell.fuelCellTransform = WallPiece("Cell", cell.pivot, 0, new Vector3(20, 20, 20)).transform;
		// Runs after all three children exist; foreach over a Transform covers direct children
		// only, so deeper objects keep their layer.
		foreach (Transform child in cell.pivot)
			child.gameObject.layer = IgnoreRaycastLayer;
		Engine.MakePrefab(cell.gameObject);

		Obj("RoadSpawnController", root, Vector3.zero).AddComponent<RoadSpawnController>();
		Obj("PoolManager", root, Vector3.zero).AddComponent<PoolManager>();
		var creator = Add<FuelCellCreator>("FuelCellCreator", root, Vector3.zero);
		creator.tObjectPrefab = cell;
		creator.innerPivot = Obj("InnerPivot", creator.transform, Vector3.zero).transform;
		// The generation pivot hangs 85 below its parent, at the wall's radius.
		creator.generationPivot = Obj("GenerationPivot", creator.innerPivot, new Vector3(0, -85, 0)).transform;

		var player = Add<PlayerController>("Player", root, Vector3.zero);
		player.gameObject.AddComponent<Rigidbody>();
		// RoadSpawnController divides this motor's position by 50 to find the player's node.
		player.gameObject.AddComponent<PathMotor>().maxSpeed = 300;
		player.vehicleOuterPivot = Obj("OuterPivot", player.transform, Vector3.zero).transform;
		// The vehicle runs 85 below the axis; Program.Screen reads a height above 0 as the far
		// wall.
		player.vehicleInnerPivot = Obj("Vehicle", player.vehicleOuterPivot, new Vector3(0, -85, 0)).transform;
		player.vehicleInnerPivot.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 10, 30);
		player.vehicleInnerPivot.gameObject.AddComponent<MeshRenderer>();
		// The jump pivot is the opposite point, 85 above and turned 180° about z, so the vehicle
		// lands upside down on the far wall.
		player.jumpPivot = Obj("JumpPivot", player.vehicleOuterPivot, new Vector3(0, 85, 0)).transform;
		player.jumpPivot.localRotation = Quaternion.Euler(0, 0, 180);
		player.playerHitSFX = player.gameObject.AddComponent<AudioSource>();
		player.playerExtraLifeReward = player.gameObject.AddComponent<AudioSource>();
		player.uiLayerMask = 1 << UILayer;
		// The rail rides 200 behind the player, and the rig starts at that same place.
		var rail = Obj("CameraRail", player.transform, new Vector3(0, 0, -200)).transform;

		var rig = Add<FollowRail>("CameraRig", root, new Vector3(0, 0, -200));
		rig.railTransform = rail;
		var cameraController = rig.gameObject.AddComponent<CameraController>();
		var mainCamera = Add<Camera>("MainCamera", rig.transform, Vector3.zero);
		// The tag makes this the camera that Camera.main returns.
		mainCamera.tag = "MainCamera";
		mainCamera.backgroundColor = new Color(0.1f, 0.1f, 0.2f);
		cameraController.cameraTransform = mainCamera.transform;
		player.playerCamera = mainCamera;
		// The third colour is the same as the starting background colour.
		mainCamera.gameObject.AddComponent<CameraBackgroundColorRandomizer>().rColor = new List<Color> { new Color(0.3f, 0, 0.4f), new Color(0, 0.3f, 0.4f), new Color(0.1f, 0.1f, 0.2f) };

		Add<scriptableObjectTest>("scriptableObjectTest", root, Vector3.zero).roadData = dataA;
	}
}

/*
 * Register lists the scene builders in build order, and Engine.LoadLevel runs one of them with
 * Awake and OnEnable held back until it returns. Game creates every object through the helpers at
 * the end of the file, then joins the components by setting their public fields, so each field set
 * here is in place before any of their code runs. The tube's size sets the numbers used
 * throughout: faces 1 thick centred at ±4 leave an inside from -3.5 to 3.5, so the floor top is y
 * -3.5 and the runner, coins and obstacles sit at y -3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's two scenes in code, as Unity would load them from its scene files: scene 0
/// "Splash" and scene 1 "Game". Models, textures, sounds and shaders are blank placeholders.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Cleared first, so each Host.Start registers Splash as 0 and Game as 1 again instead of
		// adding them twice.
		Engine.Levels.Clear();
		Engine.Levels.Add(new KeyValuePair<string, Action>("Splash", Splash));
		Engine.Levels.Add(new KeyValuePair<string, Action>("Game", Game));
	}

	static void Splash()
	{
		// The splash's only object, pointed at the second scene by its registered name.
		Obj("SplashScreen").AddComponent<SplashScreen>().Level = "Game";
	}

	/// The runner goes along +z through a square tube around the z axis, its floor 3.5 below the
	/// axis. Speed mode runs 50 up, where the gate back meets the runner.
	static void Game()
	{
		// First, so that an old save is converted before the runner shows the balance.
		GameObject coins = Obj("CoinManager");
		CoinManager cm = coins.AddComponent<CoinManager>();
		// Upgrader and every later CM field share this one CoinManager.
		coins.AddComponent<Upgrader>().CM = cm;

		// Track pieces, 8 long; the obstacles stand in the runner's way until the world is turned.
		List<GameObject> pieces = new List<GameObject>();
		// The order matters: the indexes below pick pieces 1 to 6 by it, and ObstaclePooler
		// receives the list in the same order.
		foreach(string name in new[] { "Plain", "Wall", "WallSide", "Fire", "Hole", "Coins", "SpeedGate" })
		{
			GameObject piece = Prefab(name);
			piece.AddComponent<TrackRecycler>();
			// Length 8 matches TrackRecycler.Length, so a piece at z switches off once the runner
			// passes z + 16; only Hole gets no floor.
			Tube(piece.transform, 8, name != "Hole");
			pieces.Add(piece);
		}
		// Height 2 at y -2.5 spans -3.5 to -1.5, standing on the floor top, and width 8 closes the
		// whole inside.
		Box(Obj("Wall", pieces[1].transform, 0, -2.5f, 4), 8, 2, 1, "Wall");
		Transform leftFace = Obj("LeftFace", pieces[2].transform).transform;
		// A -90 degree turn about z carries the child's local (0, -2.5) to (-2.5, 0), so this wall
		// stands against the left face.
		leftFace.localRotation = Quaternion.Euler(0, 0, -90);
		Box(Obj("Wall", leftFace, 0, -2.5f, 4), 8, 2, 1, "Wall");
		// Width 3 covers x -1.5 to 1.5 on the floor, leaving room on both sides.
		Box(Obj("Fire", pieces[3].transform, 0, -3, 4), 3, 1, 1, "Fire");
		// Tagged Death where the floor is missing: y -4.1 to -2.9 and z 1 to 7 inside the piece.
		Box(Obj("Hole", pieces[4].transform, 0, -3.5f, 4), 8, 1.2f, 6, "Death");
		// Three coins down the middle at the runner's height, then one to the left at x -2.5.
		foreach(float z in new[] { 2f, 4f, 6f })
			CoinAt(pieces[5], 0, z);
		CoinAt(pieces[5], -2.5f, 4);
		// 7 by 7 equals the tube's inside, so the runner cannot pass without entering the trigger.
		Box(Obj("Gate", pieces[6].transform, 0, 0, 4), 7, 7, 1).gameObject.AddComponent<TransitionDefaultToSpeed>();

		GameObject world = Obj("DefaultWorld");
		// Tube starts at local 0, so this stretch covers z -8 to 140 and ends at StartPoint.
		Tube(Obj("Stretch", world.transform, 0, 0, -8).transform, 148, true);
		GameObject startPoint = Obj("StartPoint", null, 0, 0, 140);
		// Speed mode is 50 units up; the lanes at y 47 are 3 below its axis, as the runner is
		// below the default axis.
		GameObject speedWorld = Obj("SpeedWorld", null, 0, 50, 40, false);
		Transform[] lanes = { Obj("Lane1", null, -1.5f, 47, 100).transform, Obj("Lane2", null, 0, 47, 100).transform, Obj("Lane3", null, 1.5f, 47, 100).transform };

		GameObject root = Obj("PlayerRoot", null, 0, 0, -20);
		// Root z -20 plus local z 20 puts the runner at world (0, -3, 0).
		GameObject runner = Obj("Player", root.transform, 0, -3, 20);
		Box(runner, 1, 1, 1, "Player");
		runner.AddComponent<Rigidbody>();
		runner.AddComponent<AudioSource>();
		// Camera at world (0, -1.2, -3), 1.8 above and 3 behind the runner; both hang from
		// PlayerRoot, so moving it moves them together.
		GameObject camera = Obj("MainCamera", root.transform, 0, -1.2f, 17);
		camera.AddComponent<Camera>();
		camera.AddComponent<Animation>();
		// Starts off under the main camera; DeadFollowingCam turns it toward a corpse once Setup
		// gives it one.
		GameObject deadCamera = Obj("DeadCamera", camera.transform, 0, 0, 0, false);
		deadCamera.AddComponent<Camera>();

		Player player = runner.AddComponent<Player>();
		player.MainCamera = camera.GetComponent<Camera>();
		player.DeadCameraRotator = deadCamera.AddComponent<DeadFollowingCam>();
		// Inactive children of the runner, one for each character.
		player.DefaultPlayer = Model("DefaultPlayer", runner);
		player.PigPlayer = Model("PigPlayer", runner);
		player.BallPlayer = Model("BallPlayer", runner);
		// Prefabs with a Rigidbody, kept out of the scene until copied.
		player.DeadDefault = Corpse("DeadDefault");
		player.DeadPig = Corpse("DeadPig");
		player.DeadBall = Corpse("DeadBall");
		player.Flames = Prefab("Flames");
		player.CoinPickupEffect = Prefab("CoinEffect");
		player.CoinSound = new AudioClip { name = "CoinSound" };
		// The same two parents ObstaclePooler gets below.
		player.DefaultParent = world.transform;
		player.SpeedParent = speedWorld.transform;
		player.jumpSpeed = 8;
		player.RotDuration = 10;
		player.AnimSpeed = 1.2f;
		player.MagnetRange = 4;
		player.RaycastDownLenght = 0.5f;
		player.CM = cm;

		GUIText metri = Text("Metri", 0.5f, 0.9f);
		GUIText coinsText = Text("Coins", 0.9f, 0.9f);
		// GUI positions are screen fractions and a scale of 1 by 1 covers the whole screen; only
		// the menu background starts on.
		GameObject menuBackground = Gui("MenuBackground", 0.5f, 0.5f, true, 1, 1).gameObject;
		GameObject storeBackground = Gui("StoreBackground", 0.5f, 0.5f, false, 1, 1).gameObject;
		GameObject pauseBackground = Gui("PauseBackground", 0.5f, 0.5f, false, 1, 1).gameObject;

		GameObject manager = Obj("GameManager");
		GameObject touchInput = Obj("TouchInput");
		// The runner object itself, since TouchInput sends it A, D, Jump and Down by message.
		touchInput.AddComponent<TouchInput>().Player = runner;
		GameObject hull = Obj("Hull");
		hull.AddComponent<Animation>();

		ObstaclesSpawner spawner = manager.AddComponent<ObstaclesSpawner>();
		// The same three lane points go to PickUpManager below.
		spawner.SpawnPoss.AddRange(lanes);
		spawner.GuiM = metri;
		spawner.GuiCoins = coinsText;
		spawner.Player = player;
		spawner.MaxDefaultObjs = 5;
		spawner.StartPoint = startPoint;
		spawner.Shield = Obj("Shield", runner.transform, 0, 0, 0, false);
		spawner.ShieldTimerBar = Gui("ShieldTimer", 0.5f, 0.05f, false, 0.5f, 0.045f).gameObject;
		spawner.ShieldDuration = 5;
		spawner.ShieldDecreaseRate = 0.004f;
		spawner.SpeedTimer = Gui("SpeedTimer", 0.5f, 0.1f, false, 1, 0.045f).gameObject;
		spawner.SpeedTimerDecrease = 0.1f;
		spawner.Line0 = Text("Line0", 0.5f, 0.7f);
		spawner.Line1 = Text("Line1", 0.5f, 0.6f);
		spawner.Line2 = Text("Line2", 0.5f, 0.5f);
		spawner.Line3 = Text("Line3", 0.5f, 0.4f);
		spawner.CM = cm;
		spawner.NoRecordSay.AddRange(new[] { "_ SO CLOSE _", "_ TRY AGAIN _" });
		// TrackRecycler and TransitionDefaultToSpeed reach ObstaclesSpawner through
		// player.gm.GetComponent, so the spawner must stay on this object.
		player.gm = manager;

		GameObject gateBack = Obj("GateBack", null, 0, 50, 50, false);
		// A centre 3 lower puts the 4-high box at world y 45 to 49, around the lanes at 47.
		Box(gateBack, 8, 4, 1).center = new Vector3(0, -3, 0);
		gateBack.AddComponent<Animation>();
		TransitionSpeedToDefault toDefault = gateBack.AddComponent<TransitionSpeedToDefault>();
		toDefault.PlayerParent = root;
		toDefault.Player = player;
		toDefault.MainCamera = camera;
		toDefault.obsSpa = spawner;
		toDefault.w = 0.5f;
		toDefault.wb = 0.5f;
		spawner.TransitionSpeedDefault = gateBack;

		GameObject speedCoin = Prefab("SpeedCoin");
		Box(speedCoin, 0.5f, 0.5f, 0.5f, "Coin");
		// Tagged Coin with a Coin script, which switches the copy off when the runner touches it.
		speedCoin.AddComponent<Coin>();
		GameObject pickUps = Obj("PickUpManager");
		PickUpManager pickUpManager = pickUps.AddComponent<PickUpManager>();
		pickUpManager.Coin = speedCoin;
		pickUpManager.pooledAmount = 10;
		pickUpManager.willGrow = true;
		pickUpManager.Parent = speedWorld;
		pickUpManager.Spawnwait = 1;
		pickUpManager.SpawnPositions.AddRange(lanes);
		pickUpManager.Speed = 0.3f;
		pickUpManager.Increment = 10;
		pickUpManager.ChangePosLag = 1;
		pickUpManager.ChangePosLag2 = 2;
		spawner.pickUpGm = pickUpManager;
		player.pickupgm = pickUps;

		ObstaclePooler pooler = Obj("ObstaclePooler").AddComponent<ObstaclePooler>();
		pooler.DefaultPrefabs.AddRange(pieces);
		pooler.SpeedPrefabs.Add(Box(Prefab("SpeedWall"), 1, 1, 1, "Wall").gameObject);
		pooler.DefaultPooledAmount = 10;
		pooler.DefaultParent = world;
		pooler.SpeedParent = speedWorld;
		pooler.Speed = 0.3f;
		pooler.Increment = 50;
		// TrackRecycler reads the runner through ObstaclePooler.current.Player, so recycling
		// depends on this field.
		pooler.Player = player;

		// The main menu: the four buttons start half a screen low and slide in.
		GetTouch play = Button("PlayButton", 0.5f, 0, true);
		// y 0 is the bottom edge: Host's tap accepts PlayButton at 0 but refuses this button and
		// the two beside it until they rise.
		GetTouch store = Button("StoreButton", 0.3f, -0.15f, true);
		Options options = Option("OptionsButton", 0.7f, -0.15f, true);
		OpenLink web = Gui("WebButton", 0.9f, -0.35f, true, 0.1f, 0.1f).gameObject.AddComponent<OpenLink>();
		web.myImg = web.guiTexture;
		web.Link = "https://example.com/";
		GetTouch pause = Button("PauseButton", 0.95f, 0.95f, false);
		GetTouch unPause = Button("UnPauseButton", 0.5f, 0.65f, false);
		GetTouch again = Button("TryAgain", 0.5f, 0.2f, false);
		player.PlayButton = play.gameObject;
		player.StoreButton = store.gameObject;
		player.OptionsButton = options.gameObject;
		player.WebButton = web.gameObject;
		player.PauseButton = pause.gameObject;
		player.UnPauseButton = unPause.gameObject;
		player.tryagain = again.guiTexture;
		player.GuiM = metri;
		player.GuiCoins = coinsText;

		GameObject storeObject = Obj("Store");
		StoreManager sm = storeObject.AddComponent<StoreManager>();
		player.storeMG = sm;

		// Each GetTouch here gets one true flag naming its kind, here PlayButton.
		play.PlayButton = true;
		play.Sfondo = menuBackground;
		play.MainCamera = camera;
		play.Hull = hull;
		play.Receiver = manager;
		play.Player = player;
		play.OtherGUI = store.gameObject;
		// Sent to Receiver, the GameManager object; the TouchInput object is handed over
		// separately as input.
		play.message = "StartPlaying";
		play.input = touchInput;
		play.storemanger = sm;
		play.optionsButton = options.gameObject;
		play.WebButton = web.gameObject;
		store.StoreAccess = true;
		store.storemanger = sm;
		store.OtherGUI = play.gameObject;
		store.optionsButton = options.gameObject;
		store.WebButton = web.gameObject;
		store.Sfondo = storeBackground;
		pause.PauseButton = true;
		pause.Player = player;
		pause.Sfondo = pauseBackground;
		unPause.UnPauseButton = true;
		unPause.Player = player;
		unPause.Sfondo = pauseBackground;
		again.Again = true;
		// The score panel starts off, at 0.8 of the screen each way.
		again.Sfondo = Gui("ScorePanel", 0.5f, 0.5f, false, 0.8f, 0.8f).gameObject;
		again.Receiver = manager;
		again.message = "EndDisplay";

		// The store.
		GetTouch back = Button("BackButton", 0.1f, 0.9f, false);
		back.Back = true;
		GetTouch charShop = Button("CharShopButton", 0.3f, 0.5f, false);
		charShop.CharSelect = true;
		charShop.Sfondo = storeBackground;
		GetTouch powerShop = Button("PowerShopButton", 0.7f, 0.5f, false);
		powerShop.PowerSelect = true;
		GetTouch select = Button("SelectButton", 0.5f, 0.1f, false);
		select.SelectButton = true;
		GetTouch pageUp = Button("PageUpButton", 0.9f, 0.2f, false);
		pageUp.PageUpButton = true;
		GetTouch pageDown = Button("PageDownButton", 0.1f, 0.2f, false);
		pageDown.PageDownButton = true;
		foreach(GetTouch button in new[] { back, charShop, powerShop, select, pageUp, pageDown })
			button.storemanger = sm;
		sm.PlayButton = play.gameObject;
		sm.MetriGUI = metri.gameObject;
		sm.CoinsGUI = coinsText.gameObject;
		sm.CharShopButton = charShop.gameObject;
		sm.PowerShopButton = powerShop.gameObject;
		sm.BackButton = back.gameObject;
		sm.SelectButton = select.gameObject;
		// Both arrows start off and report to the Store object; DX and SX take opposite values.
		sm.RightButton = Arrow("RightButton", 0.9f, 0.5f, storeObject, true);
		sm.LeftButton = Arrow("LeftButton", 0.1f, 0.5f, storeObject, false);
		sm.TouchInput = touchInput;
		sm.PageGUI = Text("PageNumber", 0.5f, 0.8f, false).gameObject;
		// Page 1 of 3 matches the three power items at x 0.5, 1.5 and 2.5, one screen width apart.
		sm.PageIndex = 1;
		sm.TotalPages = 3;
		sm.Sfondo = storeBackground;
		// Set before the items below, since Item copies sm.CM into each one.
		sm.CM = cm;
		string[] characters = { "Default", "Pig", "Ball" };
		int[] characterCosts = { 0, 100, 150 };
		for(int i = 0; i < 3; i++)
		{
			sm.Characters.Add(Obj("Char" + characters[i], null, 0, 0, 0, false));
			// Buttons at x 0.4, 0.5 and 0.6 with costs 0, 100 and 150, all under the Character key
			// with type 2; the power items use type 1.
			sm.CharactersButton.Add(Item("Buy" + characters[i], 0.4f + i * 0.1f, 0.25f, null, "Character", characters[i], characterCosts[i], 2, sm));
		}
		// Power-ups, one a page; PageUp slides the row one screen to the left.
		sm.PowerItemsParent = Obj("PowerItems");
		sm.PowerItems.Add(Item("ShieldItem", 0.5f, 0.5f, sm.PowerItemsParent, "UseShield", "ProtectMe", 20, 1, sm));
		sm.PowerItems.Add(Item("MagnetItem", 1.5f, 0.5f, sm.PowerItemsParent, "UseMagnet", "GimmeCoins", 30, 1, sm));
		sm.PowerItems.Add(Item("ExtraLifeItem", 2.5f, 0.5f, sm.PowerItemsParent, "ExtraLife", "One", 40, 1, sm));
		// The page buttons join PowerItems but are not children of PowerItemsParent.
		sm.PowerItems.Add(pageUp.gameObject);
		sm.PowerItems.Add(pageDown.gameObject);

		// Options.
		Options optionsBack = Option("OptionsBack", 0.1f, 0.9f, false);
		optionsBack.BackOptions = true;
		Options musicOn = Option("MusicOnButton", 0.4f, 0.6f, false);
		musicOn.TurnMusicOn = true;
		Options musicOff = Option("MusicOffButton", 0.6f, 0.6f, false);
		musicOff.TurnMusicOff = true;
		musicOn.OtherMusicOption = musicOff.gameObject;
		musicOff.OtherMusicOption = musicOn.gameObject;
		Options reset = Option("ResetButton", 0.5f, 0.3f, false);
		reset.Reset = true;
		// Reset names its level as Register does, so it goes back to scene 0.
		reset.ResetLevel = "Splash";
		options.GoToOptions = true;
		options.Sfondo = Gui("OptionsBackground", 0.5f, 0.5f, false, 1, 1).gameObject;
		options.PlayButton = play.gameObject;
		options.StoreButton = store.gameObject;
		options.WebButton = web.gameObject;
		options.backButton = optionsBack.gameObject;
		options.MusicOption = musicOff.gameObject;
		options.OtherMusicOption = musicOn.gameObject;
		options.ResetButton = reset.gameObject;

		// Scenery, off the runner's path.
		Obstacles background = Obj("Background").AddComponent<Obstacles>();
		background.prefabs.Add(Prefab("Rock").transform);
		background.prefabs.Add(Prefab("Pillar").transform);
		background.MaxObjs = 3;
		// x 20 here and -20 for PickupSpawn lie outside the tube, whose outer faces are at x ±4.5.
		background.SpawnPos = Obj("BackgroundSpawn", null, 20, 0, 150).transform;
		background.Parent = background.transform;
		background.GameSpeed = 0.5f;
		PickupPooler pickupPooler = Obj("PickupPooler").AddComponent<PickupPooler>();
		pickupPooler.Prefabs.Add(Prefab("Gem"));
		pickupPooler.Increment = 10;
		pickupPooler.Speed = 0.3f;
		pickupPooler.Parent = Obj("Pickups");
		Obj("PickupSpawner").AddComponent<TimedSpawnerPooled>().SpawnPos = Obj("PickupSpawn", null, -20, 0, 150).transform;
		GameObject skin = Obj("TubeSkin");
		cambiashader swap = skin.AddComponent<cambiashader>();
		swap.shader1 = new Shader { name = "Shader1" };
		swap.shader2 = new Shader { name = "Shader2" };
		swap.W = 2;
		swap.Wa = 2;
		// The material starts on shader1, the same Shader object swap holds.
		skin.AddComponent<Renderer>().sharedMaterial = new Material { name = "TubeMaterial", shader = swap.shader1 };
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Parent comes before position, so x, y and z are relative to it, or world ones with none;
		// SetActive comes last.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Engine.MakePrefab(go);
		return go;
	}

	static Collider Box(GameObject go, float width, float height, float depth, string tag = "Untagged")
	{
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(width, height, depth);
		// Untagged by default, which Host's ahead listing skips unless the name starts with Gate.
		go.tag = tag;
		return box;
	}

	/// Four faces around the z axis, from 0 to length.
	static void Tube(Transform piece, float length, bool floor)
	{
		// Faces 1 thick centred at ±4 leave an inside of -3.5 to 3.5 each way.
		if(floor)
			Box(Obj("Floor", piece, 0, -4, length / 2), 8, 1, length);
		Box(Obj("Ceiling", piece, 0, 4, length / 2), 8, 1, length);
		Box(Obj("Left", piece, -4, 0, length / 2), 1, 8, length);
		Box(Obj("Right", piece, 4, 0, length / 2), 1, 8, length);
	}

	static void CoinAt(GameObject piece, float x, float z)
	{
		Box(Obj("Coin", piece.transform, x, -3, z), 0.5f, 0.5f, 0.5f, "Coin").gameObject.AddComponent<Coin>();
	}

	static GameObject Model(string name, GameObject runner)
	{
		GameObject model = Obj(name, runner.transform, 0, 0, 0, false);
		model.AddComponent<Animation>();
		return model;
	}

	static GameObject Corpse(string name)
	{
		GameObject corpse = Prefab(name);
		corpse.AddComponent<Rigidbody>();
		return corpse;
	}

	static GUITexture Gui(string name, float x, float y, bool active, float width, float height)
	{
		GUITexture image = Obj(name, null, x, y, 0, active).AddComponent<GUITexture>();
		// Width and height are screen fractions, like x and y.
		image.transform.localScale = new Vector3(width, height, 1);
		return image;
	}

	static GUIText Text(string name, float x, float y, bool active = true)
	{
		return Obj(name, null, x, y, 0, active).AddComponent<GUIText>();
	}

	static GetTouch Button(string name, float x, float y, bool active)
	{
		GetTouch button = Gui(name, x, y, active, 0.1f, 0.1f).gameObject.AddComponent<GetTouch>();
		button.myImg = button.guiTexture;
		return button;
	}

	static GameObject Item(string name, float x, float y, GameObject parent, string prefName, string value, int cost, int type, StoreManager sm)
	{
		GetTouch item = Button(name, x, y, false);
		// Without a parent the item stays a root object; with one it moves with that parent.
		if(parent)
			item.transform.parent = parent.transform;
		item.ShopItem = true;
		item.prefName = prefName;
		item.Value = value;
		item.cost = cost;
		item.type = type;
		item.storemanger = sm;
		item.CM = sm.CM;
		return item.gameObject;
	}

	static Options Option(string name, float x, float y, bool active)
	{
		Options option = Gui(name, x, y, active, 0.1f, 0.1f).gameObject.AddComponent<Options>();
		option.myImg = option.guiTexture;
		option.InputDelay = 0.3f;
		return option;
	}

	static GameObject Arrow(string name, float x, float y, GameObject receiver, bool right)
	{
		NavigationButtons arrow = Gui(name, x, y, false, 0.1f, 0.1f).gameObject.AddComponent<NavigationButtons>();
		arrow.myImg = arrow.guiTexture;
		arrow.DX = right;
		arrow.SX = !right;
		arrow.Receiver = receiver;
		return arrow.gameObject;
	}
}

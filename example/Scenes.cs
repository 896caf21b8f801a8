/*
 * Builds the two screens in memory and stands in for physics contact with the selected bus. The
 * static constructor registers both builders with Host on first use of Scenes, so they exist
 * before Open asks for a load. Builders run while Host.loading is set, so no Awake fires until
 * Load wakes the objects afterwards, by which time each script's fields are wired. Touch and Stay
 * need the gameplay scene, since they message VehicleManager.SelectedCar.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files: builds each screen's objects with the names, tags,
/// components and child order that the scripts expect, wires the scripts' fields, and passes on
/// the bus's triggers and collisions. No art.
/// </summary>
public static class Scenes
{
	static Scenes()
	{
		Host.AddScene("BusSelection", BuildBusSelection);
		Host.AddScene("GamePlay", BuildGamePlay);
	}

	/// <summary>
	/// Opens that screen and plays its first frame, with no time passing.
	/// </summary>
	public static void Open(string scene)
	{
		Application.LoadLevel(scene);
		// LoadLevel only queues the scene, so the first zero-length frame loads it and the second
		// runs Start and Update on its behaviours.
		Host.Step(0, 2);
	}

	/// <summary>
	/// The bus meets the object of that name, as a trigger or, for OnCollisionEnter, a collision.
	/// </summary>
	public static void Touch(string message, string name)
	{
		GameObject other = GameObject.Find(name);
		// The object must be on, since Find skips inactive ones and a null fails here; triggers
		// get the BoxCollider that Tagged adds, collisions a Collision naming the object.
		object with = message == "OnCollisionEnter" ? new Collision { gameObject = other } : other.GetComponent<BoxCollider>();
		VehicleManager.SelectedCar.SendMessage(message, with);
	}

	/// <summary>
	/// The bus stands in that parking zone for that long, one frame in ten of a second at a time.
	/// </summary>
	public static void Stay(string zone, float seconds)
	{
		// One round per tenth of a second: 1 s gives ten rounds, 0.1 s one; the 0.01 margin keeps
		// rounding in the summed float steps from adding a round.
		for (float t = 0; t < seconds - 0.01f; t += 0.1f)
		{
			Touch("OnTriggerStay", zone);
			Host.Step(0.1f);
		}
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var made = new GameObject(name);
		made.transform.SetParent(parent?.transform);
		made.SetActive(active);
		return made;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static GameObject Tagged(string name, string tag, GameObject parent, bool active = true)
	{
		var made = Make(name, parent, active);
		made.tag = tag;
		made.AddComponent<BoxCollider>();
		return made;
	}

	static void BuildBusSelection()
	{
		// The camera hangs under Stage because its arrows turn its parent by step, 45 degrees; bus
		// n gets the x angle 9 + n, read as angles[n - 1].
		var camera = Add<ChangeCameraScript>("ShowroomCamera", Make("Stage"));
		camera.step = 45;
		camera.angles = Enumerable.Range(0, 8).Select(i => new Vector3(10 + i, 0, 0)).ToArray();

		var shop = Add<BusSelectionScript>("BusSelection");
		shop.Cars = Enumerable.Range(1, 8).Select(n => Make("Bus" + n)).ToArray();
		// Seven prices for buses 2 to 8: the tests read 1000 as bus 2's price.
		shop.busPrices = new[] { 1000, 1500, 2000, 2500, 3000, 3500, 4000 };
		shop.Btn = Enumerable.Range(2, 7).Select(n => Make("VideoButton" + n, null, false)).ToArray();
		shop.vidText = shop.Btn.Select(b => Add<Text>("Count", b)).ToArray();
		shop.cashText = Add<Text>("Cash");
		shop.BusPriceText = Add<Text>("Price");
		shop.BuyButton = Make("Buy");
		shop.SelectButton = Make("Select");
		shop.Locked = Make("Locked");
		shop.VideoButton = Make("VideoButton");
		shop.UnlockBtn = Make("UnlockButton");
		shop.BuyDialog = Make("BuyDialog", null, false);
		shop.NotEnoughCashDialog = Make("NotEnoughCashDialog", null, false);
		shop.Loading = Make("Loading", null, false);
		shop.left = Add<Button>("Left").gameObject;
		shop.right = Add<Button>("Right").gameObject;
		shop.speedBar = Add<Image>("SpeedBar");
		shop.HandlingBar = Add<Image>("HandlingBar");
		shop.EnginegBar = Add<Image>("EngineBar");
	}

	static void BuildGamePlay()
	{
		foreach (string sound in new[] { "LoseAudioEffect", "checkPointSoundEffect", "winerSoundEffect", "WinnerAudioEffect", "PauseMenuSound" })
		{
			Add<AudioSource>(sound);
		}
		Add<Animator>("Door");
		Make("MainCamera");
		Add<Image>("FillBar");
		Add<GoogleMobileAdsDemoScript>("Ads");

		var intro = Add<EnterInTruckScript>("Intro");
		// The canvas starts off and the intro turns it on; the timer panel sits under it, and
		// survival mode hides that panel.
		intro.canvas = Make("Canvas", null, false);
		intro.cam = Make("GameplayCamera", null, false);
		intro.secondcam = Make("IntroCamera");

		var game = Add<GamePlayScript>("GamePlay");
		game.Controls = Make("Controls");
		Make("Steering", game.Controls);
		Make("Buttons", game.Controls);
		game.TimeText = Add<Text>("Time", Make("TimerPanel", intro.canvas));
		game.levelText = Add<Text>("Level", intro.canvas);
		game.PauseDialouge = Make("PauseDialouge", null, false);
		game.RateDialouge = Make("RateDialouge", null, false);
		game.CompleteDialog = Make("CompleteDialog", null, false);
		game.CompleteDialog.AddComponent<GameCompleteScript>();
		game.CashText = Add<Text>("Reward", game.CompleteDialog);
		game.FailDialog = Make("FailDialog", null, false);
		var failed = game.FailDialog.AddComponent<GameFailedScript>();
		failed.VideoButton = Make("Video", game.FailDialog);
		failed.cashtext = Add<Text>("Cash", game.FailDialog);
		game.completeImg = Add<Text>("Complete");
		game.failedImg = Add<Text>("Failed");
		game.completeImg.enabled = game.failedImg.enabled = false;
		// Level n gets 50 + 10n seconds: 60 for level 1, 70 for level 2, up to 250 for level 20.
		game.LevelTime = Enumerable.Range(1, 20).Select(n => 50f + 10 * n).ToArray();

		var stunt = Make("StuntFailedDialouge", null, false);
		var videoBar = Add<Image>("VideoBar", stunt);
		var videoButton = Make("VideoBTN", stunt, false);
		var vehicles = Add<VehicleManager>("Vehicles");
		vehicles.Vehicles = Enumerable.Range(1, 8).Select(n => Make("Bus" + n)).ToArray();
		foreach (GameObject bus in vehicles.Vehicles)
		{
			bus.AddComponent<Rigidbody>();
			string[] parts = { "Body", "Wheels", "DriverView", "CrashEffect", "WinEffect" };
			// Child order is fixed because the tests read DriverView, CrashEffect and WinEffect as
			// children 2, 3 and 4; the first three start on, both effects off.
			for (int i = 0; i < parts.Length; i++)
			{
				Make(parts[i], bus, i < 3);
			}
			var points = bus.AddComponent<pointScript>();
			points.videoBar = videoBar;
			points.StuntFailedDialouge = stunt;
			points.VideoBTN = videoButton;
			bus.AddComponent<CheckPointsScript>();
			bus.AddComponent<FinalPositionScript>();
		}

		var levels = Add<LevelsHandlerScript>("Levels");
		levels.Levels = Enumerable.Range(1, 20).Select(n => Make("Level" + n, levels.gameObject)).ToArray();
		foreach (GameObject level in levels.Levels)
		{
			// LevelsHandlerScript takes child 0 as the start and child 1 as the checkpoint holder,
			// so these two must be made first and in this order; the start is at z -50 facing y
			// 180.
			var start = Make("Start", level);
			start.transform.position = new Vector3(0, 0, -50);
			start.transform.localEulerAngles = new Vector3(0, 180, 0);
			var checkPoints = Make("CheckPoints", level);
			for (int i = 1; i <= 3; i++)
			{
				var checkPoint = Tagged("CheckPoint" + i, "CheckPoint", checkPoints);
				// Checkpoints sit at z 100, 200 and 300 with y angles 30, 60 and 90.
				checkPoint.transform.position = new Vector3(0, 0, 100 * i);
				checkPoint.transform.localEulerAngles = new Vector3(5, 30 * i, 0);
			}
			Tagged("checkpointlight", "checkpointlight", level);
			// The tags differ only in case: the tests treat a Hurdle collision as a crash and a
			// hurdle contact as the stunt dialog.
			Tagged("Hurdle", "Hurdle", level);
			Tagged("hurdle", "hurdle", level);
			foreach (string zone in new[] { "FinalPosFirstPoint", "FinalPos2Point", "FinalPos3Point" })
			{
				Tagged(zone, zone, level);
			}
			Make("Winner", Tagged("finalPos", "finalPos", level), false);
		}
	}
}

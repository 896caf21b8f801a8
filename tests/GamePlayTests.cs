/*
 * Plays the gameplay screen with bus 3: Play sets the bus, level and mode prefs, opens the scene
 * and keeps the gameplay script and the selected bus. Tests press the script's button methods,
 * deliver contacts through Scenes.Touch and Stay, and pass time with Wait, which steps 0.1 s
 * frames, so each timing check sits a whole number of frames after its event. Play is called again
 * where a test needs another mode or level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gameplay screen's jobs, played through the screen that example/ builds, with bus 3.
/// </summary>
public class GamePlayTests : FreshInstall
{
	GamePlayScript game;
	GameObject bus;

	void Play(int level = 1, int mode = 0)
	{
		PlayerPrefs.SetInt("SelectedCar", 3);
		PlayerPrefs.SetInt("C_Level", level);
		PlayerPrefs.SetInt("ModeSelection", mode);
		Scenes.Open("GamePlay");
		game = Object.FindObjectOfType<GamePlayScript>();
		bus = VehicleManager.SelectedCar;
	}

	/// <summary>
	/// Find sees only objects on in the hierarchy, so every level's CheckPoint1 but the active
	/// level's is ignored, as its level is off.
	/// </summary>
	static bool On(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Children 0 and 1 of Controls are the steering and button layouts; Controls 2 shows buttons
	/// only, 3 neither, and the unset default steering only.
	/// </summary>
	bool[] Layout() => new[] { game.Controls.transform.GetChild(0).gameObject.activeSelf, game.Controls.transform.GetChild(1).gameObject.activeSelf };
	static Image FillBar() => GameObject.Find("FillBar").GetComponent<Image>();

	[Fact]
	public void StartingPutsTheSelectedBusAtTheStartOfTheChosenLevel()
	{
		Play(level: 2);
		var levels = Object.FindObjectOfType<LevelsHandlerScript>().Levels;
		Assert.Equal(new[] { "Bus3" }, Object.FindObjectOfType<VehicleManager>().Vehicles.Where(b => b.activeSelf).Select(b => b.name));
		Assert.Equal(new[] { "Level2" }, levels.Where(l => l.activeSelf).Select(l => l.name));
		Transform start = levels[1].transform.GetChild(0);
		Assert.Equal(start.position.z, bus.transform.position.z);
		Assert.Equal(start.localEulerAngles.y, bus.transform.localEulerAngles.y);
		Assert.True(On("CheckPoint1") && !On("CheckPoint2"));
		Assert.Equal("Level2", game.levelText.text);
		Assert.Equal(game.LevelTime[1], GamePlayScript.currentTime);
		Assert.True(game.TimeText.transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { true, false }, Layout());
	}

	[Fact]
	public void SurvivalModeHidesTheTimerAndControlsPickTheLayout()
	{
		PlayerPrefs.SetInt("Controls", 2);
		Play(mode: 1);
		Assert.False(game.TimeText.transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { false, true }, Layout());
		PlayerPrefs.SetInt("Controls", 3);
		Play();
		Assert.Equal(new[] { false, false }, Layout());
	}

	[Fact]
	public void IntroOpensAndClosesTheDoorThenShowsTheGame()
	{
		Play();
		var door = GameObject.Find("Door").GetComponent<Animator>();
		var intro = Object.FindObjectOfType<EnterInTruckScript>();
		// The door opens at 1 s and is closed by 4 s; the canvas comes on between 5.4 and 5.5 s,
		// swapping the cameras and hiding the driver view.
		Wait(0.9f);
		Assert.False(door.GetBool("open"));
		Wait(0.1f);
		Assert.True(door.GetBool("open"));
		Wait(3);
		Assert.True(!door.GetBool("open") && door.GetBool("close"));
		Wait(1.4f);
		Assert.False(intro.canvas.activeSelf);
		Wait(0.1f);
		Assert.True(intro.canvas.activeSelf && intro.cam.activeSelf && !intro.secondcam.activeSelf);
		Assert.False(bus.transform.GetChild(2).gameObject.activeSelf);
	}

	[Fact]
	public void CountdownShowsMinutesAndSecondsAndOpensTheStuntDialogAtZero()
	{
		Play();
		// 65.55 s less one 0.1 s frame is 65.45, shown as one minute and five seconds with the
		// seconds padded to two digits.
		GamePlayScript.currentTime = 65.55f;
		Wait(0.1f);
		Assert.Equal("1 : 05", game.TimeText.text);
		// From 0.05 s the countdown reaches zero within two frames; in timed mode that opens the
		// stunt dialog, whose video bar is near half after 5 s with the game not yet lost, while
		// survival mode ignores zero.
		GamePlayScript.currentTime = 0.05f;
		Wait(0.2f);
		Assert.True(On("StuntFailedDialouge"));
		Wait(5);
		Assert.Equal(0.5f, Object.FindObjectOfType<pointScript>().videoBar.fillAmount, 1);
		Assert.False(game.failedImg.enabled);
		Play(mode: 1);
		GamePlayScript.currentTime = 0.05f;
		Wait(0.2f);
		Assert.False(On("StuntFailedDialouge") || GamePlayScript.GameComplete);
	}

	[Fact]
	public void CheckpointsCountAndTheLastOneIsKept()
	{
		Play();
		var first = GameObject.Find("CheckPoint1");
		var sound = GameObject.Find("checkPointSoundEffect").GetComponent<AudioSource>();
		// The passed checkpoint hides and becomes lastCheckPointPosition, point counts 1 and only
		// CheckPoint2 comes on.
		Scenes.Touch("OnTriggerEnter", "CheckPoint1");
		Assert.False(first.activeSelf);
		Assert.Equal(1, LevelsHandlerScript.point);
		Assert.True(On("CheckPoint2") && !On("CheckPoint3"));
		Assert.Same(first.transform, LevelsHandlerScript.lastCheckPointPosition);
		Assert.True(sound.isPlaying);
		sound.isPlaying = false;
		Scenes.Touch("OnTriggerEnter", "checkpointlight");
		Assert.True(sound.isPlaying);
		Assert.False(On("checkpointlight"));
	}

	[Fact]
	public void CrashingIntoAHurdleEndsTheRun()
	{
		Play();
		Scenes.Touch("OnCollisionEnter", "Hurdle");
		Assert.True(bus.transform.GetChild(3).gameObject.activeSelf);
		Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
		Assert.False(game.Controls.activeSelf || GamePlayScript.GameStart);
		// After a crash the fail image shows by 1 s, the interstitial by 3 s and the fail dialog
		// by 4 s.
		Wait(1);
		Assert.True(game.failedImg.enabled);
		Wait(2);
		Assert.Contains("Google Mobile Ads: show interstitial", log.ToString());
		Assert.False(game.FailDialog.activeSelf);
		Wait(1);
		Assert.True(game.FailDialog.activeSelf);
	}

	[Fact]
	public void AStuntHurdleOpensTheStuntDialogThenGameOver()
	{
		Play();
		Scenes.Touch("OnTriggerEnter", "hurdle");
		Assert.True(On("StuntFailedDialouge") && On("VideoBTN"));
		// The stunt dialog ends the game between 9.5 and 10.5 s after the hurdle, and the fail
		// dialog follows within 3 s.
		Wait(9.5f);
		Assert.False(game.failedImg.enabled);
		Wait(1);
		Assert.True(game.failedImg.enabled && !On("StuntFailedDialouge"));
		Wait(3);
		Assert.True(game.FailDialog.activeSelf);
	}

	[Fact]
	public void AStuntHurdleCollisionCountsAndTheVideoButtonNeedsAReadyAd()
	{
		Advertisement.ready = false;
		Play();
		Scenes.Touch("OnCollisionEnter", "hurdle");
		// With no ad ready the dialog opens without its video button, and a collision with hurdle
		// counts as a trigger contact does.
		Assert.True(On("StuntFailedDialouge") && !On("VideoBTN"));
		Assert.True(pointScript.timlimit && GamePlayScript.GameComplete);
	}

	[Fact]
	public void ReviveAfterAVideoPutsTheBusBackAtTheLastCheckpoint()
	{
		Play();
		Scenes.Touch("OnTriggerEnter", "CheckPoint1");
		Transform checkPoint = LevelsHandlerScript.lastCheckPointPosition;
		Scenes.Touch("OnTriggerEnter", "hurdle");
		Wait(2);
		var body = bus.GetComponent<Rigidbody>();
		body.velocity = new Vector3(3, 0, 0);
		float left = GamePlayScript.currentTime;
		game.ShowRewardedAd();
		// CheckPoint1 is at z 100 with angles (5, 30, 0); the revived bus takes z 100, is raised
		// 1.6, keeps y 30 but drops the x tilt to 0, loses its velocity and gains 20 s, after
		// which the clock runs on.
		Assert.Equal(checkPoint.position.z, bus.transform.position.z);
		Assert.Equal(checkPoint.position.y + 1.6f, bus.transform.position.y, 3);
		Assert.Equal(checkPoint.localEulerAngles.y, bus.transform.localEulerAngles.y);
		Assert.Equal(0, bus.transform.localEulerAngles.x);
		Assert.Equal(0, body.velocity.x);
		Assert.Equal(left + 20, GamePlayScript.currentTime, 3);
		Wait(1);
		Assert.Equal(left + 19, GamePlayScript.currentTime, 3);
		Assert.Equal(0, Object.FindObjectOfType<pointScript>().videoBar.fillAmount);
	}

	[Fact]
	public void ReviveAddsTimeOnlyAfterAFinishedVideoInTimedMode()
	{
		Play();
		// left is level 1's 60 s; a skipped video adds nothing, and in survival mode, which starts
		// from the same 60 s, even a finished one adds none.
		float left = GamePlayScript.currentTime;
		Advertisement.result = ShowResult.Skipped;
		game.ShowRewardedAd();
		Assert.Equal(left, GamePlayScript.currentTime);
		Advertisement.result = ShowResult.Finished;
		Play(mode: 1);
		game.ShowRewardedAd();
		Assert.Equal(left, GamePlayScript.currentTime);
	}

	[Fact]
	public void ParkingThroughTheThreeZonesCompletesTheLevel()
	{
		PlayerPrefs.SetInt("Cash", 100);
		Play();
		var mainCamera = GameObject.Find("MainCamera");
		// A second in zone 1 fills the bar to 0.3, one frame in zone 2 to 0.6 and one in zone 3 to
		// 1, which wins the level.
		Scenes.Stay("FinalPosFirstPoint", 1);
		Assert.Equal(0.3f, FillBar().fillAmount);
		Scenes.Stay("FinalPos2Point", 0.1f);
		Assert.Equal(0.6f, FillBar().fillAmount);
		Scenes.Stay("FinalPos3Point", 0.1f);
		Assert.Equal(1, FillBar().fillAmount);
		Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
		Assert.True(bus.transform.GetChild(2).gameObject.activeSelf && bus.transform.GetChild(4).gameObject.activeSelf);
		Assert.True(On("WinnerAudioEffect") && !mainCamera.activeSelf);
		Wait(0.3f);
		// 100 starting cash plus a 500 reward is 600, and T_Levels 2 unlocks level 2; the complete
		// dialog is open by 3.2 s.
		Assert.Equal(600, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(2, PlayerPrefs.GetInt("T_Levels"));
		Assert.False(game.Controls.activeSelf);
		Wait(2.9f);
		Assert.True(game.CompleteDialog.activeSelf);
	}

	[Fact]
	public void TheParkingBarDrainsAfterLeavingAZone()
	{
		Play();
		Scenes.Stay("FinalPosFirstPoint", 0.5f);
		Scenes.Touch("OnTriggerExit", "FinalPosFirstPoint");
		// After 0.5 s in zone 1 and leaving it, the bar reads 0.16 two frames later and is empty
		// within another second.
		Wait(0.2f);
		Assert.Equal(0.16f, FillBar().fillAmount, 3);
		Wait(1);
		Assert.Equal(0, FillBar().fillAmount);
	}

	[Fact]
	public void FinalPosWinsAnOldLevelAgainWithoutUnlockingOne()
	{
		// Winning level 1 with T_Levels at 3 pays the 500 reward from 0 cash but leaves T_Levels
		// at 3.
		PlayerPrefs.SetInt("T_Levels", 3);
		Play();
		Scenes.Touch("OnTriggerEnter", "finalPos");
		Assert.True(GameObject.Find("finalPos").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(3, PlayerPrefs.GetInt("T_Levels"));
		Wait(3);
		Assert.True(game.CompleteDialog.activeSelf);
	}

	[Fact]
	public void PausingFreezesTheGameAndShowsAnAd()
	{
		Play();
		// With timeScale 0, Wait's frames have zero deltaTime, so the clock and the door stay put;
		// a ready Unity ad is shown, otherwise the Google interstitial.
		game.pausebuttonclicked();
		Assert.Equal(0, Time.timeScale);
		Assert.True(game.PauseDialouge.activeSelf);
		Assert.True(GameObject.Find("PauseMenuSound").GetComponent<AudioSource>().isPlaying);
		Assert.Contains("Unity Ads: show default placement", log.ToString());
		float left = GamePlayScript.currentTime;
		Wait(2);
		Assert.Equal(left, GamePlayScript.currentTime);
		Assert.False(GameObject.Find("Door").GetComponent<Animator>().GetBool("open"));
		Advertisement.ready = false;
		game.pausebuttonclicked();
		Assert.Contains("Google Mobile Ads: show interstitial", log.ToString());
	}

	[Fact]
	public void TheCompleteDialogOpensTheNextLevelRestartsOrGoesHome()
	{
		Play(level: 2);
		var complete = game.CompleteDialog.GetComponent<GameCompleteScript>();
		// Next from level 2 loads level 3, Restart reloads level 3, Home opens MainMenu, and Next
		// from level 20 also goes to MainMenu; each load needs a frame.
		complete.NextClicked();
		Host.Step(0, 2);
		Assert.Equal("Level3", Object.FindObjectOfType<GamePlayScript>().levelText.text);
		complete.RestartClicked();
		Host.Step(0, 2);
		Assert.Equal("Level3", Object.FindObjectOfType<GamePlayScript>().levelText.text);
		complete.HomeClicked();
		Host.Step(0);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play(level: 20);
		game.CompleteDialog.GetComponent<GameCompleteScript>().NextClicked();
		Host.Step(0);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheFailDialogRestartsOrGoesHome()
	{
		Play();
		var failed = game.FailDialog.GetComponent<GameFailedScript>();
		game.pausebuttonclicked();
		// Restart sets timeScale back to 1 after the pause, and the reload makes a new
		// GamePlayScript.
		failed.RestartClicked();
		Assert.Equal(1, Time.timeScale);
		Host.Step(0, 2);
		Assert.NotSame(game, Object.FindObjectOfType<GamePlayScript>());
		Assert.Equal("GamePlay", Application.loadedLevelName);
		failed.HomeClicked();
		Host.Step(0);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void OkOnTheStuntDialogLetsAFullBarEndTheGame()
	{
		Play();
		// A full video bar ends the game only after OK_Click.
		Object.FindObjectOfType<pointScript>().videoBar.fillAmount = 1;
		Wait(0.1f);
		Assert.False(game.failedImg.enabled);
		game.OK_Click();
		Wait(0.1f);
		Assert.True(game.failedImg.enabled);
	}
}

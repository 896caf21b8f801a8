/*
 * Drives a level. Start reads the mode, control layout and current level from PlayerPrefs, sets
 * the static GameStart and GameComplete flags and the level's time limit, and Update counts that
 * time down. Other scripts end the level through ShowGameOver or ShowGameComplete. Each of these
 * waits two seconds, shows an interstitial, then opens its dialog one second later. A finished
 * rewarded video puts the car back at the last checkpoint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class GamePlayScript : MonoBehaviour 
{
	public static bool GameStart;
	public static bool GameComplete;
	public GameObject Controls;
	public Text TimeText;
	public Text levelText;
	public static float currentTime;

	public GameObject PauseDialouge,RateDialouge;
	public GameObject CompleteDialog, FailDialog;
	public Text completeImg,failedImg;
	GameObject environment;
	public Text CashText;

	public float[] LevelTime;

	
	void Awake()
	{
		Time.timeScale = 1;
	}
	
	void Start ()
	{
		int modeselect = PlayerPrefs.GetInt ("ModeSelection");

		// Mode 0 is timed and shows the timer panel; mode 1 hides it.
		if (modeselect == 0)
		{
			TimeText.gameObject.transform.parent.gameObject.SetActive(true);
		}
		else if (modeselect == 1) 
		{
			TimeText.gameObject.transform.parent.gameObject.SetActive(false);
		}


		// The layout defaults to 1 when it was never saved; layout 3 hides both on-screen control
		// sets.
		int controlsLayout=PlayerPrefs.GetInt("Controls",1);
		if (controlsLayout == 1) 
		{
			print ("Control 1");
			Controls.transform.GetChild(0).gameObject.SetActive(true);
			Controls.transform.GetChild(1).gameObject.SetActive(false);
		}
		else if (controlsLayout == 2) 
		{
			print ("Control 2");
			Controls.transform.GetChild(0).gameObject.SetActive(false);
			Controls.transform.GetChild(1).gameObject.SetActive(true);
		}
		
		else if (controlsLayout == 3) 
		{
			print ("Control 3");
			Controls.transform.GetChild(0).gameObject.SetActive(false);
			Controls.transform.GetChild(1).gameObject.SetActive(false);
		}
		
		GameStart = true;
		GameComplete = false;
		int level = PlayerPrefs.GetInt ("C_Level");
		levelText.text = "Level" + level;
		
		// C_Level is 1-based, so level 1 uses LevelTime[0].
		currentTime = LevelTime [level-1];
		
	}

	public void ShowRewardedAd()
	{
		
		
		if (!Advertisement.IsReady("rewardedVideo"))
		{
			Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
			return;
		}
		
		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show("rewardedVideo", options);
	}
	
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			ResetVehicle();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	
	public void ResetVehicle()
	{
		
		VehicleManager.SelectedCar.SetActive(true);
		
		// Only the checkpoint's yaw is kept, so the car is set upright. It is placed 1.6 units
		// above the checkpoint and its velocity is cleared.
		Vector3 angle = LevelsHandlerScript.lastCheckPointPosition.localEulerAngles;
		
		Rigidbody rigb = VehicleManager.SelectedCar.GetComponent<Rigidbody>();
		
		rigb.MoveRotation(Quaternion.Euler(0, angle.y, 0));
		rigb.MovePosition (LevelsHandlerScript.lastCheckPointPosition.position + Vector3.up * 1.6f);
		
		FindObjectOfType<pointScript> ().FillTimeAgain ();
		pointScript.timlimit = false;
		pointScript.over = false;
		
		// Timed mode grants 20 extra seconds per revive.
		if (PlayerPrefs.GetInt ("ModeSelection") == 0)
		{
			currentTime += 20;
		}
		
		GameComplete = false;
		
		rigb.velocity = Vector3.zero;
		rigb.angularVelocity = Vector3.zero;
		
		
		
	}
	
	#region TIMER
	
	void Update()
	{
		
		if (GameStart && !GameComplete && currentTime > 0)
		{
			
			currentTime -=Time.deltaTime;
			TimeText.text = ToMinuteSeconds(currentTime);
		}
		
		else if(GameStart && !GameComplete && currentTime <= 0 && PlayerPrefs.GetInt ("ModeSelection") == 0)
		{
			FindObjectOfType<pointScript>().ShowStuntDialouge();
			
			pointScript.timlimit = true;
			pointScript.over=true;
			GameComplete=true;
			
			
		}
	}
	#endregion
	#region STUNT_DIALOUGE
	

	public void OK_Click()
	{

		pointScript.over=true;
	}
	#endregion
	
	public void ShowGameOver()
	{
		failedImg.enabled = true;
		GameComplete = true;
		Controls.SetActive(false);
		// Invoke runs on scaled time, so these delays elapse only while timeScale is above 0.
		Invoke ("ShowAdGameOver", 2);
	}
	void ShowAdGameOver()
	{
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Invoke ("GameOverFun", 1);
	}
	void GameOverFun()
	{
		FailDialog.SetActive(true);
	}


	public void ShowGameComplete()
	{
		print ("Show Game Complete fun Call ");

		completeImg.enabled = true;

		// T_Levels defaults to 1. Clearing the highest level reached raises it by one, while
		// replaying an earlier level only pays the 500 cash.
		int total_Levels = PlayerPrefs.GetInt ("T_Levels", 1);
		int currentLevel = PlayerPrefs.GetInt ("C_Level");

		int cash = PlayerPrefs.GetInt ("Cash");
		print ("CASHE before Complete : " + cash);
		cash = cash + 500;
		CashText.text=500+string.Empty;
		PlayerPrefs.SetInt ("Cash", cash);
		print ("CASHE After Complete : " + cash);
		if (currentLevel == total_Levels)
		{
			total_Levels++;
			print ("NEXT LEVEL");
			PlayerPrefs.SetInt ("T_Levels", total_Levels);
		}
		
		GameComplete = true;
		
		Invoke ("ShowAdGameComplete", 2);
		
	}
	void ShowAdGameComplete()
	{
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Invoke ("GameCompleteFun", 1);
	}
	void GameCompleteFun()
	{
		CompleteDialog.SetActive(true);
	}

	string ToMinuteSeconds(float time)
	{
		// Example: 75.4 seconds gives min 1 and sec 15, shown as "1 : 15"; 65 seconds gives "1 :
		// 05".
		int min = (int)time / 60;
		int sec = (int)time % 60;
		if (sec < 10)
		{
			return min  + " : 0"+ sec;
		}
		
		return  min  + " : " +sec;
	}

	#region PAUSE_BUTTON
	
	public void pausebuttonclicked()
	{
		GameObject.Find ("PauseMenuSound").GetComponent<AudioSource>().Play ();
		// A timeScale of 0 freezes the timer, since Update subtracts Time.deltaTime. When Unity
		// Ads has no ad ready, an interstitial is shown instead.
		Time.timeScale=0;
		print ("Show unity Ad");
		PauseDialouge.SetActive(true);
		if(UnityEngine.Advertisements.Advertisement.IsReady())
		{
			UnityEngine.Advertisements.Advertisement.Show ();
		}
		else
		{
			GameObject.FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}
	}
	
	#endregion
}

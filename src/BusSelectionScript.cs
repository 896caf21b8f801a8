/*
 * Runs the vehicle showroom. The player pages through eight buses with wrapping left and right
 * arrows. Each change shows one model, moves the camera through ChangeCameraScript, and refreshes
 * the lock, price and buttons from PlayerPrefs. A bus counts as owned when its "Bus{n}Status" key
 * is 1, and bus 1 is always treated as owned. A bus becomes owned by paying cash, by watching
 * rewarded videos until its "Video{n}" counter reaches zero, or through the unlock-all actions.
 * Choosing an owned bus saves it as "SelectedCar" and opens level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class BusSelectionScript : MonoBehaviour {

	public Text[] vidText;
	public GameObject[] Btn;


	public Text cashText;
	public GameObject BuyButton;
	public GameObject SelectButton;
	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;
	public GameObject Locked;
	public GameObject VideoButton;
	public GameObject Loading;
	public Text BusPriceText;
	public GameObject right;
	public GameObject left;
	public GameObject UnlockBtn;
	public Image speedBar;
	public Image HandlingBar;
	public Image EnginegBar;
	/// <summary>
	/// currentCar runs from 1 to 8, but Cars is 0-based and busPrices, Btn and vidText start at bus
	/// 2. So bus n uses Cars[n-1] and busPrices[n-2]; for bus 3 that is Cars[2] and busPrices[1].
	/// </summary>
	private int currentCar = 0;
	public static int CurrentTruck;
	public int[] busPrices;
	public GameObject[] Cars;
	ChangeCameraScript changeCamera;

	void Start()
	{
		changeCamera = FindObjectOfType<ChangeCameraScript> ();

	}
	
	#region CHEAT_FUNCTIONS

	public void Unlock_Car()
	{
		// Marks only the bus now shown as owned and switches the panel to its owned state, without
		// touching cash.
		PlayerPrefs.SetInt ("Bus" + currentCar+"Status", 1);
		
		BusPriceText.text = string.Empty;
		Locked.SetActive (false);
		SelectButton.SetActive (true);
		BuyButton.SetActive (false);
	}
	
	#endregion
	void Awake()
	{
		
		Chartboost.cacheInterstitial(CBLocation.LevelStart);
		PlayerPrefs.SetInt ("SelectedCar", 1);
		
		
		// The "First" key reads 0 until it is set, so these video counts are seeded only on the
		// first run. Buses 2, 3 and 6 need two finished videos; buses 4, 5, 7 and 8 need three.
		if (PlayerPrefs.GetInt ("First") == 0) {
			Debug.Log("FIRSTPASSSS");
			PlayerPrefs.SetInt("Video2",2);
			PlayerPrefs.SetInt("Video3",2);
			PlayerPrefs.SetInt("Video4",3);
			PlayerPrefs.SetInt("Video5",3);
			PlayerPrefs.SetInt("Video6",2);
			PlayerPrefs.SetInt("Video7",3);
			PlayerPrefs.SetInt("Video8",3);
			
			
			
			PlayerPrefs.SetInt("First",1);
		}
		
		// The showroom opens on bus 1, which matches Cars[0] being the only model shown.
		currentCar = 1;
		
		Time.timeScale = 1;
		
		HideAllVehicles ();
		Cars [0].SetActive (true);
		
		cashText.text = " " + PlayerPrefs.GetInt ("Cash");
		
		// Bus0Status is set just before the loop reads it, so whenever there are cars the lock
		// overlay and price start hidden.
		PlayerPrefs.SetInt("Bus0Status",1);
		
		for(int i =0;i<Cars.Length;i++)
		{
			if(PlayerPrefs.GetInt("Bus"+i+"Status")==1)
			{
				Locked.SetActive(false);
				BusPriceText.text=string.Empty;
			}
		}
	}
	void ShowChartboostInterstitial()
	{
		Chartboost.showInterstitial(CBLocation.LevelStart);
		Debug.Log("Cache Intertisitial in main menu"+CBLocation.LevelStart);
		
		Debug.Log("Has Initialized Intertisitial in main menu"+Chartboost.isInitialized());
	}
	void Update ()
	{
		// The arrows are hidden at the ends of the 1 to 8 range every frame, even though
		// LeftClicked and RightClicked also wrap around.
		if (currentCar == 8) 
		{
			right.SetActive(false);
		}
		
		else
		{
			right.SetActive(true);
		}
		if (currentCar == 1) 
		{
			left.SetActive(false);
		}
		
		else
		{
			left.SetActive(true);
		}
		
	}
	
#region Cheat
	public void UnlockBTN_Fun()
	{
		UnlockBtn.SetActive(false);
	}

	public void UnlockAll_Vehicles()
	{
		
		
		Cheat ();
		Locked.SetActive (false);
		BusPriceText.text = string.Empty;
		SelectButton.SetActive (true);
		BuyButton.SetActive (false);
		
	}
	
	void Cheat()
	{
		// Sets keys Bus1Status through Bus{Cars.Length}Status, matching the 1-based bus numbers
		// used by BusStatus and the purchase code.
		for (int i=1; i <=Cars.Length; i++) 
		{
			PlayerPrefs.SetInt ("Bus" + i + "Status", 1);
		}
	}
	
#endregion 
	public void BackButtonClicked()
	{
		Application.LoadLevel("LevelSelection");
	}

	void HideAllVehicles()
	{
		foreach (GameObject car in Cars)
		{
			car.SetActive(false);
		}
	}
	
	// cars change functions      
	#region 

	void EnableLeftAgain()
	{
		
		
		left.GetComponent<Button> ().enabled = true;
		
		
	}

	public void LeftClicked()
	{
		
		
		// The button stays disabled for one second, so taps during that time do not change the
		// bus; the Invoke re-enables it.
		left.GetComponent<Button> ().enabled = false;
		Invoke ("EnableLeftAgain", 1);

		// Going left from bus 1 wraps to bus 8.
		if(currentCar==1)
		{
			currentCar=8;
			
		}
		else
		{
			currentCar--;
		}
		BusStatus(currentCar);
		changeCamera.MovetoLeft();
		changeCamera.ChangeCameraAngel(currentCar);

	}
	
	void EnableRightAgain()
	{
		
		
		right.GetComponent<Button> ().enabled = true;
		
		
	}
	public void RightClicked()
	{
		
		
		right.GetComponent<Button> ().enabled = false;
		Invoke ("EnableRightAgain", 1);


		// Going right from bus 8 wraps to bus 1.
		if(currentCar==8)
		{
			currentCar=1;
			
		}
		else
		{
			currentCar++;
		}
		BusStatus(currentCar);
		changeCamera.MovetoRight();
		changeCamera.ChangeCameraAngel(currentCar);
	}
	#endregion

	/// <summary>
	/// Shows only the model for busNumber and refreshes the video button. It then sets the lock,
	/// buy, select and price from the saved status; a status other than 0 or 1 leaves the panel as
	/// it was.
	/// </summary>
	public void BusStatus(int busNumber)
	{
		
		HideAllVehicles ();
		Cars [busNumber - 1].SetActive (true);
		SelectedVideStatus ();
		if (busNumber != 1) 
		{
			
			int buyInt=PlayerPrefs.GetInt("Bus"+busNumber+"Status");
			if(buyInt==0)
			{
				Locked.SetActive(true);
				BuyButton.SetActive(true);
				SelectButton.SetActive(false);
				// Example: an unbought bus 4 shows busPrices[2] followed by "$".
				BusPriceText.text=busPrices[busNumber-2]+"$";
			}
			
			else if (buyInt == 1)
			{
				SelectButton.SetActive(true);
				Locked.SetActive(false);
				BuyButton.SetActive(false);
				BusPriceText.text=string.Empty;
			}
		}
		else if(busNumber == 1)
		{
			Locked.SetActive(false);
			BuyButton.SetActive(false);
			SelectButton.SetActive(true);
			BusPriceText.text=string.Empty;
			BuyButton.SetActive(false);
		}
	
	}


	#region BUYING NEW CAR FUNCTIONS
	public void BuyButtonClicked()
	{
		int cash=PlayerPrefs.GetInt("Cash");
		// Called for buses 2 and up. Having enough cash only opens the dialog; the cash is charged
		// in YesButtonClickedBuyDialog.
		if (cash >= busPrices[currentCar-2])
		{
			BuyDialog.SetActive(true);
			HideLockedButtons();
		}
		else
		{
			NotEnoughCashDialog.SetActive(true);
			ShowLockedButtons();
		}

	}
	void HideLockedButtons()
	{
		BuyButton.SetActive(false);
		Locked.SetActive(false);
	}
	void ShowLockedButtons()
	{
		BuyButton.SetActive(true);
		Locked.SetActive(true);
	}
	public void OkButtonNotEnoughCash()
	{
		NotEnoughCashDialog.SetActive(false);
		ShowLockedButtons();
	}
	public void NoButtonClickedBuyDialog()
	{
		BuyDialog.SetActive(false);
		ShowLockedButtons();
	}
	public void YesButtonClickedBuyDialog()
	{
		BuyDialog.SetActive(false);
		
		// Saves ownership and deducts busPrices[currentCar-2] from the stored cash; for example,
		// 1500 cash and a 1000 price leaves 500.
		PlayerPrefs.SetInt("Bus"+currentCar+"Status",1);
		int cash=PlayerPrefs.GetInt("Cash");
		cash=cash-busPrices[currentCar-2];
		PlayerPrefs.SetInt("Cash",cash);
		cashText.text=cash+string.Empty;
		
		BusPriceText.text=string.Empty;
		Locked.SetActive(false);
		SelectButton.SetActive(true);
		
	}
	#endregion
	public void SelectButtonClicked()
	{
		int buyInt=PlayerPrefs.GetInt("Bus"+currentCar+"Status");
		// Bus 1 can be selected even without a saved status; any locked bus goes through the
		// purchase check instead.
		if (buyInt == 1 || currentCar == 1)
		{
			PlayerPrefs.SetInt("SelectedCar",currentCar);
			
			
			Application.LoadLevel("LevelSelection");
			Loading.SetActive(true);
		}
		else
			BuyButtonClicked();
	}


	void HideVideoButtons()
	{
		foreach (GameObject vid in Btn)
		{
			vid.SetActive(false);
			
		}

	}


	void SelectedVideStatus ()
	{



		// Shows only the current bus's video button and its remaining-count text, and only when a
		// rewarded video is ready; otherwise the buttons keep their previous state. Bus 1 gets no
		// button.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			HideVideoButtons();
			if(currentCar>1)
			{
				Btn[currentCar-2].SetActive(true);
				vidText[currentCar-2].text=PlayerPrefs.GetInt("Video"+(currentCar))+string.Empty;
			}
		}

		else
		{
			Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
		}
	}

	//ads on vehicle
	public void ShowRewardedVideoVehicle()
	{
		
		if (!Advertisement.IsReady("rewardedVideo"))
		{
			Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
			return;
		}
		
		// HandleShowResult receives the outcome, and only a finished view counts toward unlocking.
		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result)
	{
		
		
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			
			Unlock_On_Videos(currentCar);
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	
	/// <summary>
	/// Decrements the saved count for bus curr and updates its label. When the count is 0
	/// afterwards, or already was 0, the bus is unlocked; for example, "Video4" starting at 3 needs
	/// three finished views.
	/// </summary>
	void Unlock_On_Videos(int curr)
	{
		print("CURRRRRr"+curr);
		int vid = PlayerPrefs.GetInt ("Video" + curr);

		if (vid > 0) 
		{		
			vid--;
			PlayerPrefs.SetInt ("Video" + curr, vid);
			vidText[curr-2].text=PlayerPrefs.GetInt ("Video" + curr) +string.Empty;
		}
		if (PlayerPrefs.GetInt ("Video" + curr) == 0)
		{
			UnlockSelectedVehicle ();		
		}
	
	}

	void UnlockSelectedVehicle()
	{
		PlayerPrefs.SetInt ("Bus" + currentCar + "Status", 1);
		
		BusPriceText.text = string.Empty;
		Locked.SetActive (false);
		SelectButton.SetActive (true);
		BuyButton.SetActive (false);


	}

	
	
}

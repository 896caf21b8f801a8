/*
 * Tracks a vehicle through a level from its trigger and collision contacts: checkpoints raise the
 * shared point count, the finish freezes the car and shows completion, and a hurdle starts a
 * failure countdown. The static flags over and timlimit carry that state between frames and other
 * scripts.
 */
using UnityEngine;


using UnityEngine.UI;
using UnityEngine.Advertisements;

public class pointScript : MonoBehaviour
{
	AudioSource checkPointSound;
	AudioSource winnerSound;
	AudioSource loseSound;
	int nextPoint;
	public static bool over;
	LevelsHandlerScript lv;
	GamePlayScript gm;
	public GameObject StuntFailedDialouge;

	public Image videoBar;
	public static bool timlimit;

	public GameObject VideoBTN;
	// Use this for initialization
	void Start()
	{
		lv = FindObjectOfType<LevelsHandlerScript>();
		gm = FindObjectOfType<GamePlayScript>();
		checkPointSound = GameObject.Find("checkPointSoundEffect").GetComponent<AudioSource>();
		winnerSound = GameObject.Find("winerSoundEffect").GetComponent<AudioSource>();
		loseSound = GameObject.Find("LoseAudioEffect").GetComponent<AudioSource>();
		nextPoint = 0;
		over = false;
		timlimit = false;
		videoBar.fillAmount = 0;
	}
	void Update()
	{
		if (timlimit)
		{
			// At 0.1 per second the bar goes from 0 to full in about ten seconds.
			videoBar.fillAmount += 0.1f * Time.deltaTime;
		}
		// Image clamps fillAmount to 1, so this exact comparison is met once the bar is full;
		// calling FillTimeAgain first delays it.
		if (videoBar.fillAmount == 1 && over)
		{
			GameOverCall();
			StuntFailedDialouge.SetActive(false);
			over = false;
		}
	}
	public void FillTimeAgain()
	{
		videoBar.fillAmount = 0;
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "CheckPoint")
		{
			other.gameObject.SetActive(false);
			LevelsHandlerScript.point++;
			lv.EnableNextPoint();
			checkPointSound.Play();
		}
		// The !over check keeps the finish from counting after a hurdle has already ended the run.
		if (other.gameObject.tag == "finalPos" && !over)
		{
			winnerSound.Play();
			other.gameObject.transform.GetChild(0).gameObject.SetActive(true);
			VehicleManager.SelectedCar.GetComponent<Rigidbody>().isKinematic = true;
			FindObjectOfType<GamePlayScript>().ShowGameComplete();
			over = true;
		}
		if (other.gameObject.tag == "hurdle" && !over)
		{
			over = true;
			timlimit = true;
			loseSound.Play();
			ShowStuntDialouge();
			GamePlayScript.GameComplete = true;

		}

	}
	public void ShowStuntDialouge()
	{
		StuntFailedDialouge.SetActive(true);
		// The video button appears only when an ad is ready.
		if (Advertisement.IsReady())
		{
			VideoBTN.SetActive(true);
		}
	}
	void GameOverCall()
	{
		print("Game OVER Called");
		if (over)
		{
			FindObjectOfType<GamePlayScript>().ShowGameOver();
			over = false;
		}
	}
		
		/// <summary>
		/// Hurdles that are solid rather than triggers take the same failure path as the trigger
		/// case.
		/// </summary>
		void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "hurdle" && !over)
		{
			over = true;
			timlimit = true;
			loseSound.Play();
			ShowStuntDialouge();
			GamePlayScript.GameComplete = true;
		}	
	}
}

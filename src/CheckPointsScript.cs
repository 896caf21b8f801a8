/*
 * Watches the vehicle's trigger and collision contacts during a level. Touching a checkpoint light
 * consumes it and plays a sound. The first hit on a hurdle freezes the selected car and disables
 * the controls, and one second later asks GamePlayScript to show the game-over sequence.
 */
using UnityEngine;


using UnityEngine.UI;

public class CheckPointsScript : MonoBehaviour

{
	
	Text cashText;
		
	public static float cashPrice;

	bool chakpoint;

	GameObject Controls;
	AudioSource loseSound;
	AudioSource checkPointSound;

	bool gameEnd;

	void Start()
		
	{
		gameEnd=false;
		loseSound =  GameObject.Find("LoseAudioEffect").GetComponent<AudioSource>();
		checkPointSound = GameObject.Find("checkPointSoundEffect").GetComponent<AudioSource>();
		Controls = GameObject.Find ("Controls");
		
		// cashPrice is static, so it is reset here on every scene start.
		chakpoint = false; cashPrice = 0;
	} 
	
	void Update()
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.tag == "checkpointlight")
		{
			other.gameObject.SetActive(false);
			// chakpoint stays true for one second after each light; ReseTimeFun clears it.
			chakpoint = true;
			checkPointSound.Play();
			Invoke ("ReseTimeFun",1);
		}
	}
	
	
	void ReseTimeFun()
	{
		chakpoint = false;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Hurdle" && !gameEnd)
		{
			
			VehicleManager.SelectedCar.transform.GetChild(3).gameObject.SetActive(true);
			VehicleManager.SelectedCar.GetComponent<Rigidbody> ().isKinematic = true;
			loseSound.Play();
			Controls.SetActive(false);
			// gameEnd stops later hurdle hits from repeating the failure sequence.
			gameEnd=true;
			GamePlayScript.GameStart = false;
			Invoke("GameFail", 1.0f);
			
		}
	}
	
	void GameFail()
	{
		print ("Failllll");
		FindObjectOfType<GamePlayScript>().ShowGameOver();
	}
	
	
}

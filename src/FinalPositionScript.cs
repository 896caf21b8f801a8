/*
 * Runs the parking finish. While the car stays in three tagged trigger zones in turn, a fill bar
 * rises to 0.3, then 0.6, then 1, and leaving either of the first two zones makes it drain. Each
 * later zone disables the previous zone's collider, and the exit handler re-enables it. A full bar
 * freezes the car, shows children 2 and 4, swaps the camera for the win sound and opens the
 * complete dialog through GamePlayScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalPositionScript : MonoBehaviour 
{

	Image filledImage;
	bool isInParkingPos=false;

	bool first = false, second=false, third = false;

	GameObject firstGOB,secondGOB;

	GameObject MainCam;
	GameObject Controls;
	GameObject winnerSound;


	bool gameEnd;

	void Start()
	{
		gameEnd=false;
		winnerSound =  GameObject.Find("WinnerAudioEffect");
		winnerSound.SetActive(false);
		Controls = GameObject.Find ("Controls");
		MainCam = GameObject.Find ("MainCamera");
		first= true;
		second=false;
		third=false;
		filledImage = GameObject.Find ("FillBar").GetComponent<Image> ();
		isInParkingPos = false;
	}

	void Update()
	{

		if (isInParkingPos) 
		{
			// Drains at 0.7 per second; Image.fillAmount clamps to the 0 to 1 range, so the bar
			// never goes negative.
			filledImage.fillAmount -= Time.deltaTime*0.7f;
		}
	}

	void OnTriggerStay(Collider other)
	{

		#region FirstPoint

		if (other.gameObject.tag == "FinalPosFirstPoint") 
		{
			isInParkingPos=false;
			// Because the bar rises by deltaTime, about 0.3 seconds of staying reaches the 0.3
			// cap.
			filledImage.fillAmount +=Time.deltaTime;


			if(filledImage.fillAmount >= 0.3f)
			{
				filledImage.fillAmount =0.3f;
			}
			firstGOB = other.gameObject;
	
		}
		#endregion

		#region Second Point

		if (other.gameObject.tag == "FinalPos2Point")
		{


			filledImage.fillAmount +=Time.deltaTime*0.5f;
			
			
			// Once the bar passes 0.3 here it jumps to 0.6, the second step. This relies on
			// firstGOB having been set by the first zone.
			if(filledImage.fillAmount >= 0.3f)
			{
				filledImage.fillAmount =0.6f;
			}


			firstGOB.GetComponent<BoxCollider>().enabled=false;
			secondGOB=other.gameObject;

		}
		#endregion

		#region Third

		if (other.gameObject.tag == "FinalPos3Point"&& !gameEnd)
		{
			secondGOB.GetComponent<BoxCollider>().enabled=false;
			filledImage.fillAmount +=Time.deltaTime*0.5f;
			
			
			// With the bar already at 0.6 from the second zone, this check passes at once and
			// completes the finish.
			if(filledImage.fillAmount >= 0.6f)
			{
				filledImage.fillAmount =1;
				VehicleManager.SelectedCar.GetComponent<Rigidbody> ().isKinematic =true;
				VehicleManager.SelectedCar.transform.GetChild(2).gameObject.SetActive(true);
				VehicleManager.SelectedCar.transform.GetChild(4).gameObject.SetActive(true);
				MainCam.SetActive(false);
				winnerSound.SetActive(true);
				gameEnd= true;
				GamePlayScript.GameStart =false;
				Invoke("ShowGameFun", 0.3f);
			}
			
			
		}


		#endregion
	}

	void ShowGameFun()
	{
		Controls.SetActive(false);
		FindObjectOfType<GamePlayScript> ().ShowGameComplete ();
	}

	void GameComplete()
	{

	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "FinalPosFirstPoint") 
		{
			firstGOB.GetComponent<BoxCollider>().enabled=true;
			isInParkingPos=true;
		}
		
		if (other.gameObject.tag == "FinalPos2Point") 
		{

			secondGOB.GetComponent<BoxCollider>().enabled=true;
			isInParkingPos=true;
		}
		
	}
}

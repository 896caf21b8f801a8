/*
 * Plays a timed intro. One second after start the Door animator opens, three seconds later it
 * closes, and 1.5 seconds after that the canvas and camera turn on and the second camera turns
 * off, 5.5 seconds in all.
 */
using UnityEngine;

public class EnterInTruckScript : MonoBehaviour 
{
	public GameObject canvas;
	public GameObject cam;
	public GameObject secondcam;

	void Start () 
	{
		Invoke ("OpenDoor", 1f);
	}
	void OpenDoor()
	{
		GameObject.Find ("Door").GetComponent<Animator> ().SetBool("open",true);
		Invoke ("CloseDoor", 3f);
	}
	void CloseDoor()
	{
		GameObject.Find ("Door").GetComponent<Animator> ().SetBool("open",false);
		GameObject.Find ("Door").GetComponent<Animator> ().SetBool("close",true);

		Invoke ("ActiveSb", 1.5f);
	}
	void ActiveSb()
	{

		
		canvas.SetActive(true);
		cam.SetActive (true);
		// Hides child 2 of the selected car, the same child FinalPositionScript shows at the
		// finish.
		VehicleManager.SelectedCar.transform.GetChild(2).gameObject.SetActive(false);
		secondcam.SetActive(false);
	}
}

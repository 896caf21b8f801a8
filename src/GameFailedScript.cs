/*
 * Handles the failure dialog buttons: restart reloads the current scene and home loads MainMenu,
 * each resetting the time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameFailedScript : MonoBehaviour
{
	public GameObject VideoButton;
	public Text cashtext;

	void Start () 
	{
	}
	public void RestartClicked()
	{
		Application.LoadLevel (Application.loadedLevel);
		Time.timeScale = 1;
	}
	public void HomeClicked()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");
	}
}

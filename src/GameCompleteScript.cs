/*
 * Handles the level-complete buttons, each of which restores normal time. Next saves the
 * incremented C_Level and reloads the scene, or loads MainMenu once the level passes 20.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {



	public void NextClicked()
	{
		
		
		Time.timeScale = 1;
		int levelValue = PlayerPrefs.GetInt ("C_Level");
		levelValue++;
		PlayerPrefs.SetInt ("C_Level", levelValue);
		Application.LoadLevel (Application.loadedLevel);
		
		// Past level 20, a MainMenu load is requested after the reload.
		if (levelValue>20) 
		{
			Application.LoadLevel("MainMenu");
		}
		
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

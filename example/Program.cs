using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays one session as a player would, from a first run of the bus selection to a
/// crash on level 2, and prints after each step what the screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Open("BusSelection");
		Show("First run, no cash");
		var shop = UnityEngine.Object.FindObjectOfType<BusSelectionScript>();
		shop.RightClicked();
		Host.Step(0.1f);
		Show("Right arrow");
		shop.BuyButtonClicked();
		Show("Buy");
		shop.OkButtonNotEnoughCash();
		Show("OK");
		shop.ShowRewardedVideoVehicle();
		Show("Reward video");
		shop.ShowRewardedVideoVehicle();
		Show("Reward video");
		shop.SelectButtonClicked();
		Host.Step(0.1f);
		Show("Select");

		// The gameplay scene reads these when it starts: C_Level picks which of the 20 levels is
		// switched on, and mode 0 is the timed mode that keeps the timer shown.
		PlayerPrefs.SetInt("C_Level", 1);
		PlayerPrefs.SetInt("ModeSelection", 0);
		Scenes.Open("GamePlay");
		Show("Level 1 in timed mode");
		// Sixty frames of 0.1 s cover the intro, whose canvas the tests expect back on after 5.5
		// s.
		Host.Step(0.1f, 60);
		Show("Intro, 6 s");
		foreach (string checkPoint in new[] { "CheckPoint1", "CheckPoint2" })
		{
			Scenes.Touch("OnTriggerEnter", checkPoint);
			Host.Step(0.1f, 20);
			Show(checkPoint + ", 2 s");
		}
		// Stay sends one OnTriggerStay and one 0.1 s frame per tenth of a second, so 0.5 s is five
		// of each.
		Scenes.Stay("FinalPosFirstPoint", 0.5f);
		Show("Parking zone 1");
		Scenes.Stay("FinalPos2Point", 0.2f);
		Show("Parking zone 2");
		Scenes.Stay("FinalPos3Point", 0.1f);
		Show("Parking zone 3");
		Host.Step(0.1f, 40);
		Show("4 s later");

		// Find only sees objects that are on, so the complete dialog must already be open; the 4 s
		// wait covers the 3.2 s the tests expect it to take.
		GameObject.Find("CompleteDialog").GetComponent<GameCompleteScript>().NextClicked();
		Host.Step(0.1f, 60);
		Show("Next, intro, 6 s");
		Scenes.Touch("OnCollisionEnter", "Hurdle");
		Host.Step(0.1f);
		Show("Hurdle");
		Host.Step(0.1f, 40);
		Show("4 s later");
		// The fail dialog opens about 4 s after the crash, so this Find needs the 4.1 s waited
		// before it.
		GameObject.Find("FailDialog").GetComponent<GameFailedScript>().HomeClicked();
		Host.Step(0.1f);
		Show("Home");
	}

	static void Show(string step)
	{
		var shop = UnityEngine.Object.FindObjectOfType<BusSelectionScript>();
		var game = UnityEngine.Object.FindObjectOfType<GamePlayScript>();
		// Kept when neither script is loaded, as after Home, whose scene has no builder and so
		// loads empty.
		string shows = "(not part of this project)";
		if (shop != null)
		{
			shows = "cash" + shop.cashText.text + ", bus " + (Array.FindIndex(shop.Cars, car => car.activeSelf) + 1)
				+ ", price '" + shop.BusPriceText.text + "', on: "
				+ On(shop.Locked, shop.BuyButton, shop.SelectButton, shop.BuyDialog, shop.NotEnoughCashDialog, shop.Loading, shop.left, shop.right)
				+ string.Concat(shop.Btn.Select((b, i) => b.activeSelf ? " " + b.name + " (" + shop.vidText[i].text + " left)" : ""));
		}
		if (game != null)
		{
			shows = game.levelText.text + ", bus " + VehicleManager.SelectedCar.name + " at " + VehicleManager.SelectedCar.transform.position + ", time " + game.TimeText.text
				+ ", checkpoints " + LevelsHandlerScript.point + ", parking " + GameObject.Find("FillBar").GetComponent<Image>().fillAmount
				+ ", cash " + PlayerPrefs.GetInt("Cash") + ", levels " + PlayerPrefs.GetInt("T_Levels", 1) + ", on: "
				+ On(game.TimeText.transform.parent.gameObject, game.CompleteDialog, game.FailDialog, game.PauseDialouge, GameObject.Find("StuntFailedDialouge"), GameObject.Find("Canvas"));
		}
		Console.WriteLine("> " + step + " [" + Application.loadedLevelName + "] " + shows);
	}

	/// <summary>
	/// Nulls are skipped because Find returns null for a dialog that is off.
	/// </summary>
	static string On(params GameObject[] shown)
	{
		return string.Join(" ", shown.Where(o => o != null && o.activeInHierarchy).Select(o => o.name));
	}
}

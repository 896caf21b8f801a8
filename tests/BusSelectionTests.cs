/*
 * Plays the bus selection screen from a fresh install: Open writes the starting cash before the
 * load, so the shop reads it at start, then keeps the shop script. Tests call the shop's button
 * methods directly and check its wired objects and the PlayerPrefs keys Cash, SelectedCar,
 * BusNStatus and VideoN. A Host.Step is taken where a change only shows in a later frame, such as
 * a scene load or the arrows' state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The bus selection screen's jobs, played through the screen that example/ builds.
/// </summary>
public class BusSelectionTests : FreshInstall
{
	BusSelectionScript shop;

	void Open(int cash = 0)
	{
		PlayerPrefs.SetInt("Cash", cash);
		Scenes.Open("BusSelection");
		shop = Object.FindObjectOfType<BusSelectionScript>();
	}

	int[] BusesOnShow() => Enumerable.Range(1, 8).Where(n => shop.Cars[n - 1].activeSelf).ToArray();

	[Fact]
	public void OpeningSeedsVideoCountsOnceShowsCashAndBusOne()
	{
		PlayerPrefs.SetInt("SelectedCar", 5);
		Open(700);
		// Video counts for buses 2 to 8 are seeded as 2, 2, 3, 3, 2, 3, 3 and a saved SelectedCar
		// of 5 resets to 1; reopening with Video2 at 1 checks that seeding happens only once.
		Assert.Equal(new[] { 2, 2, 3, 3, 2, 3, 3 }, Enumerable.Range(2, 7).Select(n => PlayerPrefs.GetInt("Video" + n)));
		Assert.Equal(" 700", shop.cashText.text);
		Assert.Equal(new[] { 1 }, BusesOnShow());
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
		Assert.Contains("Chartboost: cache interstitial", log.ToString());
		PlayerPrefs.SetInt("Video2", 1);
		Open();
		Assert.Equal(1, PlayerPrefs.GetInt("Video2"));
	}

	[Fact]
	public void BrowsingShowsTheBusItsPriceAndVideosAndTurnsTheCamera()
	{
		Open();
		var camera = Object.FindObjectOfType<ChangeCameraScript>();
		shop.RightClicked();
		// The right arrow stays disabled through the first 0.5 s after a press and is enabled
		// again by 1 s; meanwhile the pivot has turned to y 45 and the camera to bus 2's angle.
		Host.Step(0.5f);
		Assert.Equal(new[] { 2 }, BusesOnShow());
		Assert.True(shop.Locked.activeSelf && shop.BuyButton.activeSelf && !shop.SelectButton.activeSelf);
		Assert.Equal("1000$", shop.BusPriceText.text);
		Assert.True(shop.Btn[0].activeSelf);
		Assert.Equal("2", shop.vidText[0].text);
		Assert.Equal(45, camera.transform.parent.localEulerAngles.y);
		Assert.Equal(camera.angles[1].x, camera.transform.localEulerAngles.x);
		Assert.True(shop.left.activeSelf);
		Assert.False(shop.right.GetComponent<Button>().enabled);
		Host.Step(0.5f);
		Assert.True(shop.right.GetComponent<Button>().enabled);
		shop.LeftClicked();
		Assert.Equal(new[] { 1 }, BusesOnShow());
		Assert.True(shop.SelectButton.activeSelf && !shop.Locked.activeSelf);
		Assert.Equal(0, camera.transform.parent.localEulerAngles.y);
	}

	[Fact]
	public void ArrowsWrapBetweenOneAndEightAndHideAtTheEnds()
	{
		PlayerPrefs.SetInt("Bus8Status", 1);
		Open();
		Assert.False(shop.left.activeSelf);
		// With bus 8 owned, left from bus 1 wraps to bus 8 with Select and an empty price; the
		// zero-length frame lets the arrows hide before the checks.
		shop.LeftClicked();
		Host.Step(0);
		Assert.Equal(new[] { 8 }, BusesOnShow());
		Assert.True(shop.SelectButton.activeSelf && !shop.Locked.activeSelf);
		Assert.Equal("", shop.BusPriceText.text);
		Assert.False(shop.right.activeSelf);
		shop.RightClicked();
		Host.Step(0);
		Assert.Equal(new[] { 1 }, BusesOnShow());
		Assert.True(shop.right.activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheCashCoversIt()
	{
		Open(1000);
		shop.RightClicked();
		shop.BuyButtonClicked();
		Assert.True(shop.BuyDialog.activeSelf);
		shop.NoButtonClickedBuyDialog();
		Assert.True(!shop.BuyDialog.activeSelf && shop.Locked.activeSelf && shop.BuyButton.activeSelf);
		shop.BuyButtonClicked();
		// 1000 cash exactly covers bus 2's 1000, leaving 0; the cash text then reads "0", where
		// the opening showed " 700" with a leading space.
		shop.YesButtonClickedBuyDialog();
		Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
		Assert.Equal("0", shop.cashText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
		Assert.True(shop.SelectButton.activeSelf && !shop.Locked.activeSelf);
		shop.RightClicked();
		// Bus 3 costs 1500, more than the 0 left, so Buy opens the not-enough-cash dialog instead
		// of the buy dialog.
		shop.BuyButtonClicked();
		Assert.True(shop.NotEnoughCashDialog.activeSelf && !shop.BuyDialog.activeSelf);
		shop.OkButtonNotEnoughCash();
		Assert.True(!shop.NotEnoughCashDialog.activeSelf && shop.Locked.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Bus3Status"));
	}

	[Fact]
	public void SelectingSavesAnOwnedBusAndALockedOneGoesToBuying()
	{
		PlayerPrefs.SetInt("Bus3Status", 1);
		Open();
		shop.RightClicked();
		// Select on locked bus 2 opens the not-enough-cash dialog and keeps bus 1; on owned bus 3
		// it shows Loading, and only after a frame are SelectedCar and the new scene in place.
		shop.SelectButtonClicked();
		Assert.True(shop.NotEnoughCashDialog.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
		shop.RightClicked();
		shop.SelectButtonClicked();
		Assert.True(shop.Loading.activeSelf);
		Host.Step(0);
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedCar"));
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void FinishedVideosUnlockTheBusAndTheCountStopsAtZero()
	{
		Open();
		shop.RightClicked();
		shop.ShowRewardedVideoVehicle();
		Assert.Equal("1", shop.vidText[0].text);
		Assert.Equal(0, PlayerPrefs.GetInt("Bus2Status"));
		shop.ShowRewardedVideoVehicle();
		Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
		Assert.True(shop.SelectButton.activeSelf && !shop.Locked.activeSelf && !shop.BuyButton.activeSelf);
		// Two finished videos use up bus 2's count of 2; a further call leaves Video2 at 0 rather
		// than below.
		shop.ShowRewardedVideoVehicle();
		Assert.Equal(0, PlayerPrefs.GetInt("Video2"));
	}

	[Fact]
	public void SkippedFailedOrMissingVideosCountNothing()
	{
		Open();
		// An ad that is not ready hides the video button, and skipped or failed results leave the
		// count at 2.
		Advertisement.ready = false;
		shop.RightClicked();
		shop.ShowRewardedVideoVehicle();
		Assert.False(shop.Btn[0].activeSelf);
		Advertisement.ready = true;
		foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			Advertisement.result = result;
			shop.ShowRewardedVideoVehicle();
		}
		Assert.Equal(2, PlayerPrefs.GetInt("Video2"));
	}

	[Fact]
	public void CheatsUnlockTheBusOnShowOrAll()
	{
		Open();
		shop.RightClicked();
		shop.RightClicked();
		shop.Unlock_Car();
		Assert.Equal(new[] { 0, 1 }, new[] { PlayerPrefs.GetInt("Bus2Status"), PlayerPrefs.GetInt("Bus3Status") });
		Assert.True(shop.SelectButton.activeSelf && !shop.Locked.activeSelf);
		shop.UnlockAll_Vehicles();
		Assert.All(Enumerable.Range(1, 8), n => Assert.Equal(1, PlayerPrefs.GetInt("Bus" + n + "Status")));
		shop.UnlockBTN_Fun();
		Assert.False(shop.UnlockBtn.activeSelf);
	}

	[Fact]
	public void BackOpensLevelSelection()
	{
		Open();
		shop.BackButtonClicked();
		Host.Step(0);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}
}

/*
 * Checks the garage scene: browsing the eleven vehicles with wrap-around, prices and in-app
 * offers, buying with coins, selecting, opening chapters and modes, leaving, and re-reading
 * ownership flags. Each test opens scene 1 with chosen saved values and presses buttons by name.
 * It then inspects shown objects, texts and saved values. Vehicle indices run from 0 to 10, while
 * ownership keys run from IsVehicle1Bought? to IsVehicle11Bought?.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
	static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

	static int[] VehiclesShown() => Enumerable.Range(0, 11).Where(i => Play.Shown("Vehicle" + i)).ToArray();

	[Fact]
	public void BrowsingWrapsAndShowsPricesAndLocks()
	{
		Play.Open(1, ("MoneyCount", 120));
		Assert.Equal(new[] { 0 }, VehiclesShown());
		Assert.True(Play.Shown("SelectBtn") && !Play.Shown("BuyBtn") && !Play.Shown("PricePanel"));
		Assert.Equal("120", TextOf("MoneyTxt"));
		// Going back from vehicle 0 wraps to vehicle 10, whose $10000 price is VehiclePrice[10]
		// and which also offers a $19.99 in-app purchase.
		Play.Do("PreviousVehicle");
		Assert.Equal(new[] { 10 }, VehiclesShown());
		Assert.True(Play.Shown("BuyBtn") && !Play.Shown("SelectBtn") && Play.Shown("VehicleInAppPanel"));
		Assert.Equal(("$10000", "$19.99"), (TextOf("VehiclePriceText"), TextOf("VehicleInAppPrice")));
		Play.Do("PreviousVehicle");
		Play.Do("PreviousVehicle");
		Assert.Equal("$4.99", TextOf("VehicleInAppPrice"));
		// Vehicle 7 has only a coin price, so the price panel shows and the in-app panel does not.
		Play.Do("PreviousVehicle");
		Assert.Equal(new[] { 7 }, VehiclesShown());
		Assert.True(Play.Shown("PricePanel") && !Play.Shown("VehicleInAppPanel"));
		// From vehicle 7, four steps forward reach 8, 9 and 10, then wrap to 0.
		for (int i = 0; i < 4; i++) Play.Do("NextVehicle");
		Assert.Equal(new[] { 0 }, VehiclesShown());
		Assert.True(GameObject.Find("Cylinder").transform.eulerAngles.y < 0);

		Assert.True(Play.Shown("ChapterLocks0") && Play.Shown("ModeLocks0") && Play.Shown("ModeLocks1"));
		// Each key hides one lock after a frame: ChapterSelection2 hides ChapterLocks0 and
		// ModeSelection3 hides ModeLocks1. ModeLocks0 stays because ModeSelection2 is unset.
		PlayerPrefs.SetInt("ChapterSelection2", 1);
		PlayerPrefs.SetInt("ModeSelection3", 1);
		Engine.Step();
		Assert.True(!Play.Shown("ChapterLocks0") && Play.Shown("ModeLocks0") && !Play.Shown("ModeLocks1"));
	}

	[Fact]
	public void ExactlyEnoughCoinsBuyEachVehicle()
	{
		Play.Open(1);
		var garage = Play.Find<VehicleSelection>();
		for (int n = 1; n < 11; n++)
		{
			// The coins equal the next vehicle's price exactly, so a purchase must leave 0;
			// vehicle n is saved under key n+1.
			PlayerPrefs.SetInt("MoneyCount", garage.VehiclePrice[n]);
			Play.Do("NextVehicle");
			Play.Do("BuyVehicle");
			Assert.Equal((0, 1), (PlayerPrefs.GetInt("MoneyCount"), PlayerPrefs.GetInt($"IsVehicle{n + 1}Bought?")));
			// Stepping away and back redraws the vehicle, which now offers Select instead of Buy.
			Play.Do("NextVehicle");
			Play.Do("PreviousVehicle");
			Assert.True(Play.Shown("SelectBtn") && !Play.Shown("BuyBtn"));
		}
		Assert.Equal(10, Engine.Output.Count(line => line == "AudioSource audio plays BuySound"));
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		// 499 coins is one short of vehicle 2's 500-coin price.
		Play.Open(1, ("MoneyCount", 499));
		Play.Do("NextVehicle");
		Play.Do("NextVehicle");
		Play.Do("BuyVehicle");
		Assert.Equal((499, 0), (PlayerPrefs.GetInt("MoneyCount"), PlayerPrefs.GetInt("IsVehicle3Bought?")));
		Assert.True(Play.Shown("NotEnoughMoney") && !Play.Shown("MenuPanel") && Play.Shown("BuyBtn"));
		Assert.False(Play.Wrote("AudioSource audio plays BuySound"));
	}

	[Fact]
	public void SelectingSavesAndLogsTheVehicle()
	{
		Play.Open(1);
		Play.Do("NextVehicle");
		Play.Do("SelectedVehicle");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.True(Play.Wrote("GoogleAnalytics screen: Playing with Vehicle Number1"));
	}

	/// <summary>
	/// Chapter 1 always opens the modes. Chapter 2 needs ChapterSelection2, and with vehicle 2
	/// selected it shows SelectSuvVehicle, keeps the chapter panel and saves no chapter.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 0, "ModeSelectionPanel", 1)]
	[InlineData(2, 0, 0, "BuyChapter0", 0)]
	[InlineData(2, 1, 1, "ModeSelectionPanel", 2)]
	[InlineData(2, 1, 2, "SelectSuvVehicle", 0)]
	public void AChapterOpensModesOnlyWhenUnlockedAndForTheRightVehicle(int chapter, int open, int vehicle, string panel, int saved)
	{
		Play.Open(1, ("ChapterSelection2", open), ("SelectedVehicle", vehicle));
		Play.Do("SelectionChapter " + chapter);
		Assert.True(Play.Shown(panel));
		Assert.Equal(saved, PlayerPrefs.GetInt("ChapterNo"));
		Assert.Equal(panel != "SelectSuvVehicle", !Play.Shown("ChapterSelectionPanel"));
	}

	/// <summary>
	/// Mode 1 always loads level selection. A locked mode 2 stays in the garage and shows BuyMode0,
	/// since buy panels count from mode 2. ModeNo is saved only when the scene changes.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 2)]
	[InlineData(2, 0, 1)]
	[InlineData(3, 1, 2)]
	public void AnOpenModeLoadsLevelSelectionAndALockedOneOffersItsPurchase(int mode, int open, int scene)
	{
		Play.Open(1, ("ModeSelection" + mode, open));
		Program.Do("ModeSelectionFun " + mode);
		Engine.Step();
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Equal(scene == 2 ? mode : 0, PlayerPrefs.GetInt("ModeNo"));
		if (scene == 1) Assert.True(Play.Shown("BuyMode" + (mode - 2)) && !Play.Shown("ModeSelectionPanel"));
	}

	/// <summary>
	/// 'Back' calls the script's button method and 'back' presses Escape; both must return to scene
	/// 0.
	/// </summary>
	[Theory]
	[InlineData("Back")]
	[InlineData("back")]
	public void LeavingReturnsToTheMenu(string action)
	{
		Play.Open(1);
		Play.Do(action);
		Engine.Step();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RefreshingOwnershipRereadsEveryFlag()
	{
		Play.Open(1);
		PlayerPrefs.SetInt("IsVehicle11Bought?", 1);
		Play.Find<VehicleSelection>().VehiclePurchasingResult();
		// CarBought is private, so it is read by reflection. Only its first 11 entries are
		// compared, and vehicle 0 counts as owned without any flag.
		var owned = (int[])typeof(VehicleSelection).GetField("CarBought", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Find<VehicleSelection>());
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 }, owned.Take(11));
	}
}

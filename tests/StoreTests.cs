/*
 * Checks in-app purchases through Purchaser. This covers the store's twelve products and its
 * one-time set-up, and declined payments granting nothing. It also covers each paid button
 * granting its saved value, vehicle unlocking following the shown vehicle, ad removal, the full
 * unlock and the refusal of an unknown product. UnityPurchasing.PaidForTests decides whether a
 * purchase is paid or declined. VehicleSelection.VehicleNumber is static, so tests set it without
 * browsing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	[Fact]
	public void TheStoreRegistersTwelveProductsOncePerRun()
	{
		Play.Open(0);
		var store = UnityPurchasing.Store;
		Assert.Equal(12, store.products.all.Count);
		// Ids are sorted as strings, so coins10000 comes before coins25000 and coins5000.
		Assert.Equal(new[] { "coins1000", "coins10000", "coins25000", "coins5000", "coins50000" },
			store.products.all.Where(p => p.definition.type == ProductType.Consumable).Select(p => p.definition.id).OrderBy(id => id));
		// Visiting the garage and returning must not set up the store a second time.
		int started = UnityPurchasing.Initializations;
		Play.Do("VehicleSelection");
		Play.Do("Back");
		Assert.Equal(started, UnityPurchasing.Initializations);
	}

	[Theory]
	[InlineData(1, "Buy1000COINS")]
	[InlineData(1, "VehicleUnlocking")]
	[InlineData(0, "UnlockAll")]
	public void AnUnpaidPurchaseGrantsNothing(int scene, string button)
	{
		Play.Open(scene);
		// Vehicle index 10 makes VehicleUnlocking target IsVehicle11Bought?. The sum below stays 0
		// only if no coins, ad removal or vehicle were granted.
		VehicleSelection.VehicleNumber = 10;
		Play.Do(button);
		Assert.Contains(Engine.Output, line => line.StartsWith("OnPurchaseFailed: FAIL. Product: '") && line.EndsWith("', PurchaseFailureReason: PaymentDeclined"));
		Assert.Equal(0, PlayerPrefs.GetInt("MoneyCount") + PlayerPrefs.GetInt("NoAds") + PlayerPrefs.GetInt("IsVehicle11Bought?"));
	}

	[Theory]
	[InlineData("Buy1000COINS", "MoneyCount", 1000)]
	[InlineData("Buy5000COINS", "MoneyCount", 5000)]
	[InlineData("Buy10000COINS", "MoneyCount", 10000)]
	[InlineData("Buy25000COINS", "MoneyCount", 25000)]
	[InlineData("Buy50000COINS", "MoneyCount", 50000)]
	[InlineData("BuyNight", "ModeSelection2", 1)]
	[InlineData("BuyRainy", "ModeSelection3", 1)]
	[InlineData("BuyPackage", "ChapterSelection2", 1)]
	[InlineData("UnlockRickshaw", "IsVehicle9Bought?", 1)]
	[InlineData("UnlockMonster", "IsVehicle11Bought?", 1)]
	public void APaidPurchaseGrantsItsProduct(string button, string key, int value)
	{
		Play.Open(1);
		UnityPurchasing.PaidForTests = true;
		Play.Do(button);
		Assert.Equal(value, PlayerPrefs.GetInt(key));
	}

	[Theory]
	[InlineData(8, "IsVehicle9Bought?", "IsVehicle11Bought?")]
	[InlineData(10, "IsVehicle11Bought?", "IsVehicle9Bought?")]
	public void VehicleUnlockingBuysTheShownVehicle(int vehicle, string bought, string notBought)
	{
		Play.Open(1);
		UnityPurchasing.PaidForTests = true;
		// Index 8 maps to IsVehicle9Bought? and index 10 to IsVehicle11Bought?, the same keys that
		// UnlockRickshaw and UnlockMonster set.
		VehicleSelection.VehicleNumber = vehicle;
		Play.Do("VehicleUnlocking");
		Assert.Equal((1, 0), (PlayerPrefs.GetInt(bought), PlayerPrefs.GetInt(notBought)));
	}

	[Theory]
	[InlineData("BuyNoAds")]
	[InlineData("UnlockAll")]
	public void NoAdsAndUnlockAllStopAdMob(string button)
	{
		Play.Open(0);
		UnityPurchasing.PaidForTests = true;
		Play.Do(button);
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
		Play.Do("VehicleSelection");
		Assert.False(Play.Wrote("AdmobAdListener - OnPresentScreenInterstitial() Fired."));
	}

	[Fact]
	public void UnlockAllOpensEverything()
	{
		Play.Open(0);
		UnityPurchasing.PaidForTests = true;
		Play.Do("UnlockAll");
		Assert.All(new[] { "ChapterSelection2", "ModeSelection2", "ModeSelection3", "unlocklevels" }.Concat(Enumerable.Range(1, 11).Select(n => $"IsVehicle{n}Bought?")),
			key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
		// Chapters 1 and 2 open all 13 levels and chapter 3 opens five; no coins come with the
		// unlock.
		Assert.Equal(new[] { 13, 13, 5 }, new[] { 1, 2, 3 }.Select(c => PlayerPrefs.GetInt("NoOfLevelsUnlocked" + c)));
		Assert.Equal(0, PlayerPrefs.GetInt("MoneyCount"));
	}

	[Fact]
	public void AnUnknownProductIsRefused()
	{
		Play.Open(0);
		var unknown = new Product { definition = new ProductDefinition { id = "coins99" } };
		// An unknown id still completes the purchase, but only logs the failure and grants no
		// coins.
		Assert.Equal(PurchaseProcessingResult.Complete, Play.Find<Purchaser>().ProcessPurchase(new PurchaseEventArgs { purchasedProduct = unknown }));
		Assert.True(Play.Wrote("ProcessPurchase: FAIL. Unrecognized product: 'coins99'"));
		Assert.Equal(0, PlayerPrefs.GetInt("MoneyCount"));
	}
}

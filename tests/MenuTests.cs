/*
 * Checks the main menu scene and what carries across scenes. This covers restoring steering, sound
 * and coins, the first-start flag, the steering and sound toggles, and the play button's
 * interstitial. It also covers link buttons, rewarded videos, the test unlock, the single AdMob
 * listener and the fall-back from AdMob to Unity Ads. Each test opens scene 0 with saved values,
 * presses buttons by name, and checks saved values, visible objects and written log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
	[Fact]
	public void OpeningRestoresSteeringAndSoundAndShowsCoinsAndAPopup()
	{
		Play.Open(0, ("steering", 2), ("music", 1), ("MoneyCount", 350), ("FirstTime", 1));
		Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => Play.Shown("controls" + i)));
		Assert.True(Play.Shown("soundOff") && !Play.Shown("soundOn"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("350", GameObject.Find("Coins").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(Play.Wrote("AdmobAdListener - OnReceiveAdInterstitial() Fired."));
		Assert.True(Advertisement.isInitialized);
		// No popup shows within 0.4 s (20 frames); by 0.6 s exactly one of the two GameAd objects
		// shows.
		Play.Do("wait 0.4");
		Assert.False(Play.Shown("GameAd0") || Play.Shown("GameAd1"));
		Play.Do("wait 0.2");
		Assert.True(Play.Shown("GameAd0") ^ Play.Shown("GameAd1"));
	}

	[Fact]
	public void TheVeryFirstStartIsRecorded()
	{
		Play.Open(0);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
	}

	[Fact]
	public void SteeringCyclesThroughTheThreeControls()
	{
		Play.Open(0);
		// Steering starts at 0 and each press moves it to 1, 2 and back to 0, showing only the
		// matching controls object.
		foreach (var mode in new[] { 1, 2, 0 })
		{
			Play.Do("Steering");
			Assert.Equal(mode, PlayerPrefs.GetInt("steering"));
			for (int i = 0; i < 3; i++) Assert.Equal(i == mode, Play.Shown("controls" + i));
		}
	}

	[Fact]
	public void SoundTogglesAndTheGarageAndLevelsRestoreIt()
	{
		Play.Open(0);
		Play.Do("AudioToggle");
		Assert.True(Play.Shown("soundOff") && !Play.Shown("soundOn") && AudioListener.volume == 0);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		foreach (var scene in new[] { 1, 3 })
		{
			// Volume is forced back to 1 before each load, so only the new scene reading music 1
			// can mute it again.
			AudioListener.volume = 1;
			Application.LoadLevel(scene);
			Engine.Step();
			Assert.Equal(0, AudioListener.volume);
		}
		// Reopening with music 1 checks the other direction: the toggle unmutes and saves 0.
		Play.Open(0, ("music", 1));
		Play.Do("AudioToggle");
		Assert.True(Play.Shown("soundOn") && !Play.Shown("soundOff") && AudioListener.volume == 1);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
	}

	[Fact]
	public void PlayShowsAnInterstitialAndLoadsTheGarage()
	{
		Play.Open(0);
		// The interstitial and the loading image appear at once; the garage appears only after a
		// frame.
		Program.Do("VehicleSelection");
		Assert.True(Play.Shown("LoadingImage"));
		Assert.True(Play.Wrote("AdmobAdListener - OnPresentScreenInterstitial() Fired."));
		Engine.Step();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LinksAreLoggedAndOpened()
	{
		Play.Open(0);
		Play.Do("RateGame https://rate.example");
		Play.Do("MoreGames https://more.example");
		Assert.True(Play.Wrote("GoogleAnalytics screen: Clicked Ad https://rate.example") && Play.Wrote("OpenURL https://rate.example"));
		Assert.True(Play.Wrote("OpenURL https://more.example"));
		Play.Open(3);
		Play.Do("RateUS https://rateus.example");
		Play.Do("LikeGame https://like.example");
		Assert.True(Play.Wrote("OpenURL https://rateus.example"));
		Assert.True(Play.Wrote("GoogleAnalytics screen: https://like.example") && Play.Wrote("OpenURL https://like.example"));
	}

	/// <summary>
	/// Only Finished pays 200 coins, in the menu and the garage alike; the ad action sets the
	/// result the next video reports.
	/// </summary>
	[Theory]
	[InlineData(0, "Finished", 200)]
	[InlineData(0, "Skipped", 0)]
	[InlineData(0, "Failed", 0)]
	[InlineData(1, "Finished", 200)]
	[InlineData(1, "Skipped", 0)]
	public void ARewardedVideoPaysOnlyWhenFinished(int scene, string result, int coins)
	{
		Play.Open(scene, ("MoneyCount", 50));
		Play.Do("ad " + result);
		Play.Do("ShowUnityAd");
		Assert.True(Play.Wrote("Unity Ads shows rewardedVideo: " + result));
		Assert.Equal(50 + coins, PlayerPrefs.GetInt("MoneyCount"));
	}

	[Fact]
	public void UnlockAllOpensChaptersAndVehiclesAndStopsAdMob()
	{
		Play.Open(0);
		// The test unlock opens chapters 2 and 3 and vehicles 1 to 8, but leaves vehicle 9 locked.
		Play.Do("TestUnlockAll");
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
		Assert.All(new[] { "ChapterSelection2", "ChapterSelection3" }.Concat(Enumerable.Range(1, 8).Select(n => $"IsVehicle{n}Bought?")),
			key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
		Assert.Equal(0, PlayerPrefs.GetInt("IsVehicle9Bought?"));
		Play.Do("VehicleSelection");
		Assert.False(Play.Wrote("AdmobAdListener - OnPresentScreenInterstitial() Fired."));
	}

	[Fact]
	public void OneAdListenerLivesAcrossScenesAndLogsUnderItsName()
	{
		Play.Open(0);
		var listener = Play.Find<AdmobAdListener>();
		Play.Do("VehicleSelection");
		Play.Do("Back");
		// Going to the garage and back must keep one listener, the same instance as before.
		Assert.Same(listener, Object.FindObjectsOfType<AdmobAdListener>().Single());
		Assert.True(Play.Wrote("AdmobAdListener - OnDismissScreenInterstitial() Fired."));
		// With debug off, the listener writes nothing that starts with its name.
		listener.debug = false;
		Engine.Output.Clear();
		AdmobAd.Instance().ShowInterstitialAd();
		Assert.DoesNotContain(Engine.Output, line => line.StartsWith("AdmobAdListener"));
	}

	[Fact]
	public void AFailedInterstitialFallsBackToUnityAds()
	{
		Play.Open(0);
		// The menu loads one interstitial when it opens, so the first show uses it with no
		// fall-back. The second show finds none loaded, logs the failure and plays the Unity
		// default placement instead.
		AdmobAd.Instance().ShowInterstitialAd();
		Assert.False(Play.Wrote("Unity Ads shows the default placement: Finished"));
		AdmobAd.Instance().ShowInterstitialAd();
		Assert.True(Play.Wrote("AdmobAdListener - OnFailedToReceiveAdInterstitial() Fired. Error: no interstitial loaded"));
		Assert.True(Play.Wrote("Unity Ads shows the default placement: Finished"));
	}
}

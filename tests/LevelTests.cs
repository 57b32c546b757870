/*
 * Checks a level scene. This covers set-up from the saved mode, chapter, sound and steering, rain
 * lightning, pause, leaving, and finishing with pay, unlocks, ads and mute. It also covers
 * crashing, losing a package, the gas pedal, and particle effects removing themselves. Time passes
 * through Engine.Step and wait actions of 0.02-second frames, so waits given in seconds map to
 * whole frames. Several checks read static flags on finishScript, gameOver and RCC_Camera, which
 * some tests also set directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static bool[] Lights() => new[] { 0, 1, 2 }.Select(i => Play.Shown("DirectionalLight" + i)).ToArray();

	[Theory]
	[InlineData(1, 1, 0, "Mobile/Diffuse")]
	[InlineData(2, 2, 1, "Standard")]
	[InlineData(3, 1, 2, "Standard")]
	public void SetUpFollowsModeChapterSoundAndSteering(int mode, int chapter, int steering, string shader)
	{
		// Mode 1 uses Mobile/Diffuse with lights 0 and 1 on, mode 2 doubles the ambient light, and
		// mode 3 adds rain and hides both terrains. Music 1 means muted, and steering 1 or 2 picks
		// the accelerometer or the wheel.
		Play.Open(3, ("ModeNo", mode), ("ChapterNo", chapter), ("steering", steering), ("music", 1));
		var ui = Play.Find<UiFun>();
		Assert.All(ui.rend.SelectMany(r => r.materials), m => Assert.Equal(shader, m.shader.name));
		Assert.Same(ui.skies[mode - 1], RenderSettings.skybox);
		Assert.Equal(mode == 1 ? new[] { true, true, false } : new[] { false, false, false }, Lights());
		Assert.Equal(mode == 2 ? 2 : 1, RenderSettings.ambientIntensity);
		Assert.Equal(mode == 3, Play.Shown("RainyChapter") && Play.Shown("Rain") && !Play.Shown("Terrain0") && !Play.Shown("Terrain1"));
		Assert.Equal(mode != 1, Play.Shown("VehiclesLights"));
		Assert.Equal(chapter == 2, Play.Shown("Packages"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal((steering == 1, steering == 2), (RCC_Settings.Instance.useAccelerometerForSteering, RCC_Settings.Instance.useSteeringWheelForSteering));
	}

	[Fact]
	public void RainFlashesLightningAndThunders()
	{
		Play.Open(3, ("ModeNo", 3));
		int flashes = 0, litFrames = 0, longest = 0, run = 0;
		// Over 1000 frames, each unbroken run of frames with DirectionalLight2 shown counts as one
		// flash, and the longest run is kept; the checks accept ranges rather than exact counts.
		for (int frame = 0; frame < 1000; frame++)
		{
			Engine.Step();
			if (Play.Shown("DirectionalLight2")) { litFrames++; run++; if (run == 1) flashes++; longest = System.Math.Max(longest, run); }
			else run = 0;
		}
		Assert.InRange(flashes, 5, 11);
		Assert.InRange(longest, 10, 26);
		Assert.InRange(Engine.Output.Count(line => line == "AudioSource ThunderEffect plays Thunder"), 4, 7);
	}

	[Fact]
	public void PauseSlowsTimeAfterADelayAndResumeRestoresIt()
	{
		Play.Open(3);
		Play.Do("Pause");
		Assert.True(RCC_Camera.IsPause);
		// 70 frames (1.4 s) leave time untouched; 5 more frames, 1.5 s in all, must have slowed it
		// to 0.001.
		Play.Do("wait 1.4");
		Assert.Equal(1, Time.timeScale);
		Play.Do("wait 0.1");
		Assert.Equal(0.001f, Time.timeScale);
		Play.Do("Resume");
		Assert.Equal((1f, false), (Time.timeScale, RCC_Camera.IsPause));
	}

	/// <summary>
	/// From scene 5, Next and Escape go to level selection (scene 2), Home goes to the garage
	/// (scene 1) and Restart reloads scene 5. Every exit must reset the game flags, time scale and
	/// volume, and only Home presents an AdMob interstitial.
	/// </summary>
	[Theory]
	[InlineData("Next", 2)]
	[InlineData("back", 2)]
	[InlineData("Home", 1)]
	[InlineData("Restart", 5)]
	public void LeavingALevelClearsItsStateAndLoads(string action, int scene)
	{
		Play.Open(5, ("NoAds", 1));
		finishScript.LevelDone = gameOver.GameIsOver = RCC_Camera.IsPause = true;
		Time.timeScale = 0.001f;
		AudioListener.volume = 0;
		Program.Do(action);
		// The loading image is checked only for the button actions, not for Escape.
		if (action != "back") Assert.True(Play.Shown("LoadingImage"));
		Engine.Step();
		Engine.Step();
		Assert.Equal(scene, Application.loadedLevel);
		Assert.False(finishScript.LevelDone || gameOver.GameIsOver);
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.Equal(action == "Home", Play.Wrote("AdmobAdListener - OnPresentScreenInterstitial() Fired."));
	}

	[Fact]
	public void FinishingPaysOnceOpensTheNextLevelThenAdsAndMute()
	{
		Play.Open(3, ("MissionReward", 500), ("MoneyCount", 100), ("NoAds", 1));
		Play.Do("hit Finish");
		// A second hit on the finish pays nothing more: 100 plus the 500 reward gives 600.
		Play.Do("hit Finish");
		Assert.Equal(600, PlayerPrefs.GetInt("MoneyCount"));
		Assert.True(Play.Shown("LevelCompleted") && !Play.Shown("RateUsPanel"));
		Assert.Equal(2, PlayerPrefs.GetInt("NoOfLevelsUnlocked1"));
		// After the finish, hitting the obstacle must not end the game.
		Play.Do("hit engel");
		Assert.False(gameOver.GameIsOver);
		// The waits add up to 1, 2.9 and 3.1 seconds: an ad has played by 1 s, sound is still on
		// at 2.9 s and muted by 3.1 s.
		Play.Do("wait 1");
		Assert.Contains(Engine.Output, line => line.StartsWith("Unity Ads shows the default placement") || line == "AdmobAdListener - OnPresentScreenInterstitial() Fired.");
		Play.Do("wait 1.9");
		Assert.Equal(1, AudioListener.volume);
		Play.Do("wait 0.2");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void FinishingWithoutNoAdsShowsNoAd()
	{
		Play.Open(3);
		Play.Do("hit Finish");
		Play.Do("wait 3.2");
		// With no reward or coins saved, the balance ends at 200, and without NoAds no ad of
		// either kind plays.
		Assert.Equal(200, PlayerPrefs.GetInt("MoneyCount"));
		Assert.DoesNotContain(Engine.Output, line => line.StartsWith("Unity Ads shows") || line.Contains("OnPresentScreenInterstitial"));
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void EveryThirdFinishAsksForARating()
	{
		Play.Open(3);
		// Two earlier finishes make this the third, which shows the rating panel instead of the
		// completion panel.
		finishScript.TimesPlayed = 2;
		Play.Do("hit Finish");
		Assert.True(Play.Shown("RateUsPanel") && !Play.Shown("LevelCompleted"));
	}

	[Fact]
	public void ReplayingAnOlderLevelUnlocksNothing()
	{
		// Level 1 is below the four levels already unlocked, so the count must not change.
		Play.Open(3, ("LevelNo", 1), ("NoOfLevelsUnlocked1", 4));
		Play.Do("hit Finish");
		Assert.Equal(4, PlayerPrefs.GetInt("NoOfLevelsUnlocked1"));
	}

	[Theory]
	[InlineData(1, 1, 9, "ChapterSelection2", "ModeSelection2")]
	[InlineData(2, 2, 9, "ChapterSelection3", "ModeSelection3")]
	[InlineData(3, 3, 4, "ChapterSelection4", null)]
	[InlineData(3, 4, 4, "ChapterSelection4", "ModeSelection5")]
	[InlineData(1, 1, 8, null, null)]
	public void TheNextChapterAndModeOpenAtTheirThresholds(int chapter, int mode, int level, string chapterKey, string modeKey)
	{
		// Keys that exist before the finish are set aside, so only newly opened chapters and modes
		// count. Level 9 in chapter 1 or 2 opens the next chapter and mode, and level 4 in chapter
		// 3 opens chapter 4. Mode 4 also opens mode 5, and level 8 opens nothing.
		Play.Open(3, ("ChapterNo", chapter), ("ModeNo", mode), ("LevelNo", level), ("NoOfLevelsUnlocked" + chapter, level));
		var keys = new[] { "ChapterSelection2", "ChapterSelection3", "ChapterSelection4", "ModeSelection2", "ModeSelection3", "ModeSelection4", "ModeSelection5" };
		var before = keys.Where(PlayerPrefs.HasKey).ToArray();
		Play.Do("hit Finish");
		var opened = keys.Where(key => PlayerPrefs.GetInt(key) == 1).Except(before);
		Assert.Equal(new[] { chapterKey, modeKey }.Where(k => k != null), opened);
	}

	[Fact]
	public void CrashingEndsTheGameAndBlocksTheFinish()
	{
		Play.Open(3, ("NoAds", 1));
		Play.Do("hit engel");
		Assert.True(gameOver.GameIsOver && Play.Shown("GameOerPanel"));
		// After a crash, the finish pays nothing and its panel stays hidden.
		Play.Do("hit Finish");
		Assert.Equal(0, PlayerPrefs.GetInt("MoneyCount"));
		Assert.False(Play.Shown("LevelCompleted"));
		Play.Do("wait 1");
		Assert.Contains(Engine.Output, line => line == "Unity Ads shows the default placement: Finished");
		Play.Do("wait 2");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void AGameOverSetElsewhereShowsThePanel()
	{
		Play.Open(3);
		gameOver.GameIsOver = true;
		Engine.Step();
		Assert.True(Play.Shown("GameOerPanel"));
	}

	[Theory]
	[InlineData(2, false, true)]
	[InlineData(1, false, false)]
	[InlineData(2, true, false)]
	public void ALostPackageEndsTheGameInChapterTwo(int chapter, bool done, bool over)
	{
		Play.Open(3, ("ChapterNo", chapter));
		// Half a second passes first and must bring no game over. Then box3 is moved to z 2.5, and
		// only chapter 2 with the level not yet done ends the game.
		Play.Do("wait 0.5");
		Assert.False(gameOver.GameIsOver);
		finishScript.LevelDone = done;
		Play.Do("move box3 0 0 2.5");
		Assert.Equal(over, gameOver.GameIsOver);
		Assert.Equal(over, Play.Shown("GameOerPanel"));
	}

	[Fact]
	public void TheGasPedalSpeedsUpWhileTouchedAndStopsOnRelease()
	{
		Play.Open(3);
		var car = Play.Find<jCar>();
		// The points 550,50 and 599,119 lie inside the pedal's rectangle and 450,50 does not, so
		// only a release inside stops the car.
		Play.Do("touch 550 50 Began");
		Play.Do("touch 599 119 Stationary");
		Assert.Equal(200, car.speed);
		Play.Do("touch 450 50 Ended");
		Assert.Equal(200, car.speed);
		Play.Do("touch 550 50 Ended");
		Assert.Equal(0, car.speed);
	}

	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 3)]
	[InlineData(false, 10)]
	public void AnEffectIsRemovedOnceItsParticlesFinish(bool onlyDeactivate, float duration)
	{
		Play.Open(3);
		var effect = Play.Find<CFX_AutoDestructShuriken>();
		effect.OnlyDeactivate = onlyDeactivate;
		effect.GetComponent<ParticleSystem>().duration = duration;
		// 145 frames (2.9 s) keep the effect. 85 more frames reach 4.6 s, past a 3 s duration but
		// short of 10 s. OnlyDeactivate keeps the object, hidden, instead of removing it.
		Play.Do("wait 2.9");
		Assert.True(Play.Shown("Effect"));
		Play.Do("wait 1.7");
		Assert.Equal(duration > 4.6f, Play.Shown("Effect"));
		Assert.Equal(onlyDeactivate || duration > 4.6f, effect.gameObject != null);
	}
}

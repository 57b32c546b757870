/*
 * Checks the level grid in scene 2: how many levels each chapter shows and which locks remain, the
 * scene and reward each started level saves, that a locked level does nothing, and that both forms
 * of back reach the garage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectionTests
{
	[Theory]
	[InlineData(1, 13, 1)]
	[InlineData(3, 5, 3)]
	[InlineData(4, 5, 5)]
	public void TheGridShowsTheChaptersLevelsWithTheUnlockedOnesOpen(int chapter, int levels, int unlocked)
	{
		Play.Open(2, ("ChapterNo", chapter), ("NoOfLevelsUnlocked" + chapter, unlocked));
		Assert.Equal(levels, Enumerable.Range(0, 13).Count(i => Play.Shown("Level" + i)));
		// Lock i shows exactly when i is at or past the unlocked count, so with 1 level unlocked
		// only Lock0 is hidden.
		Assert.Equal(Enumerable.Range(0, 14).Select(i => i >= unlocked), Enumerable.Range(0, 14).Select(i => Play.Shown("Lock" + i)));
	}

	/// <summary>
	/// The rows fix the scene and reward for each chapter and level: chapter 1 level 2 loads scene
	/// 4 for 500 coins, and chapter 3 level 1 loads scene 7.
	/// </summary>
	[Theory]
	[InlineData(1, 2, 2, 4, 500)]
	[InlineData(2, 13, 13, 15, 3500)]
	[InlineData(3, 1, 1, 7, 1000)]
	[InlineData(4, 5, 5, 11, 10000)]
	public void StartingALevelSavesItsRewardAndLoadsItsScene(int chapter, int level, int unlocked, int scene, int reward)
	{
		Play.Open(2, ("ChapterNo", chapter), ("NoOfLevelsUnlocked" + chapter, unlocked));
		Program.Do("StartLevel " + level);
		// The loading screen shows at once; the new scene appears only after the next frame.
		Assert.True(Play.Shown("LoadingScreen"));
		Engine.Step();
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Equal((reward, level), (PlayerPrefs.GetInt("MissionReward"), PlayerPrefs.GetInt("LevelNo")));
	}

	[Fact]
	public void ALevelPastTheUnlockedOnesDoesNothing()
	{
		Play.Open(2, ("NoOfLevelsUnlocked1", 2));
		Play.Do("StartLevel 3");
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(PlayerPrefs.HasKey("MissionReward") || Play.Shown("LoadingScreen"));
	}

	[Theory]
	[InlineData("Back")]
	[InlineData("back")]
	public void BackReturnsToTheGarage(string action)
	{
		Play.Open(2);
		Play.Do(action);
		Engine.Step();
		Assert.Equal(1, Application.loadedLevel);
	}
}

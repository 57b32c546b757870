using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh at the menu, as the phone does, goes on to a scene, and reads what it shows.</summary>
static class Play
{
	public static void Open(int scene, params (string key, int value)[] prefs)
	{
		Engine.Reset();
		finishScript.LevelDone = false;
		finishScript.TimesPlayed = 0;
		gameOver.GameIsOver = false;
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Scenes.Open(0);
		if (scene == 0) return;
		Application.LoadLevel(scene);
		Engine.Step(0);
	}

	/// <summary>Carries out the example's action and runs the frame after it.</summary>
	public static void Do(string action)
	{
		Program.Do(action);
		Engine.Step();
	}

	public static T Find<T>() => Object.FindObjectsOfType<T>().First();

	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static bool Wrote(string line) => Engine.Output.Contains(line);
}

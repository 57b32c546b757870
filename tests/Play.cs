using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh on a scene that example/ builds, and reads what it shows.</summary>
static class Play
{
	public static void Open(int scene, params (string key, int value)[] prefs)
	{
		Engine.Reset();
		finishScript.LevelDone = false;
		finishScript.TimesPlayed = 0;
		gameOver.GameIsOver = false;
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Scenes.Open(scene);
	}

	public static T Find<T>() => Object.FindObjectsOfType<T>().First();

	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f) Engine.Step(0.02f);
	}

	public static bool Wrote(string line) => Engine.Output.Contains(line);
}

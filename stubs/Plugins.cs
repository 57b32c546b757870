// Stand-ins for plugins that can't be had here: the analytics plugin (GoogleAnalytics), which writes
// each screen name, and the car controller's settings, camera and car script (RCC_Settings,
// RCC_Camera, jCar), which hold the values the game sets.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title) => Engine.Write("GoogleAnalytics screen: " + title);
}

public class RCC_Settings
{
	public static RCC_Settings Instance = new RCC_Settings();
	public bool useAccelerometerForSteering, useSteeringWheelForSteering;
}

public static class RCC_Camera
{
	public static bool IsPause;
}

public class jCar : MonoBehaviour
{
	public float speed;
}

using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SteeringCyclesThroughTheThreeControls()
	{
		Play.Open(0);
		var menu = Play.Find<InterstitialAd>();
		foreach (var mode in new[] { 1, 2, 0 })
		{
			menu.Steering();
			Assert.Equal(mode, PlayerPrefs.GetInt("steering"));
			for (int i = 0; i < 3; i++) Assert.Equal(i == mode, Play.Shown("controls" + i));
		}
	}
}

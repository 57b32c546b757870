/*
 * Handles losing a level. Touching an object named engel, or GameIsOver being set, shows the
 * game-over panel and schedules an ad. Start turns vehicle lights and rain on according to the
 * stored mode.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class gameOver : MonoBehaviour {

	public GameObject GameOerPanel;
	public static bool GameIsOver = false;
	public GameObject VehiclesLights;
	public GameObject Rain;
	// Use this for initialization
	void Start () {
		switch (PlayerPrefs.GetInt ("ModeNo", 1)) {
		
		case 1:
			VehiclesLights.SetActive(false);
			break;
		
		case 2:
			VehiclesLights.SetActive(true);
			break;
		
		case 3:
			VehiclesLights.SetActive(true);
			
			Rain.SetActive(true);
			break;
		
		
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Once the panel is active this check fails, so the ad is not scheduled again every frame.
		if (GameIsOver&&!GameOerPanel.gameObject.activeInHierarchy) {
			GameOerPanel.gameObject.SetActive (true);
			Invoke("ShowAds",1f);
		
				
		}
	
	}

	void OnTriggerEnter(Collider col){
		
		if (col.gameObject.name == "engel" && !finishScript.LevelDone && !GameIsOver)
		{
			GameIsOver = true;
			GameOerPanel.gameObject.SetActive (true);
			Invoke("ShowAds",1f);

		}
		
	}

	/// <summary>
	/// Prefers Unity Ads when supported, ready and initialized, and otherwise uses AdMob. Audio is
	/// muted 2 seconds after this runs.
	/// </summary>
	void ShowAds()
	{
		Invoke ("MuteVolume", 2f);

		if (PlayerPrefs.GetInt ("NoAds", 0) == 1) {
			
			if (Advertisement.isSupported && Advertisement.IsReady () && Advertisement.isInitialized) {
				Advertisement.Show ();
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
			} else {
				
				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
			}
			
			
			
		}
	}

	void MuteVolume()
	{
		AudioListener.volume = 0;
	}
	

}

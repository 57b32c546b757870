/*
 * Runs a menu screen whose state lives in PlayerPrefs. Start requests an AdMob interstitial,
 * restores the steering display and sound setting, initializes Unity Ads and schedules a random
 * in-game ad panel. Public methods, apparently wired to UI buttons, cycle steering, toggle sound,
 * open links and show a rewarded Unity ad. The ad's result callback adds coins to "MoneyCount",
 * which Update shows every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InterstitialAd : MonoBehaviour {
	/// <summary>
	/// ShowAd activates one element at random, so this needs at least one entry.
	/// </summary>
	public GameObject[] GameAd;

	public GameObject soundOn,soundOff,LoadingImage;
	/// <summary>
	/// Indexes 0 to 2 match the stored "steering" values 0 to 2.
	/// </summary>
	public GameObject[] controls;

	private int music;
	private int steeringcontrols;
	

	public Text Coins;


	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd(true);
		steeringcontrols = PlayerPrefs.GetInt ("steering", 0);
		
		// A stored value outside 0 to 2 matches no case and leaves the controls as the scene set
		// them.
		switch (steeringcontrols) {
		case 0:
			controls [0].gameObject.SetActive (true);
			controls [1].gameObject.SetActive (false);
			controls [2].gameObject.SetActive (false);
			break;
		case 1:
			controls [0].gameObject.SetActive (false);
			controls [1].gameObject.SetActive (true);
			controls [2].gameObject.SetActive (false);
			break;
		case 2:
			controls [0].gameObject.SetActive (false);
			controls [1].gameObject.SetActive (false);
			controls [2].gameObject.SetActive (true);
			break;
		}

		// 0, the default, means sound on; any other value mutes.
		music = PlayerPrefs.GetInt ("music", 0);
		if (music == 0) {
			AudioListener.volume = 1;
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive(false);
		} else {
			AudioListener.volume = 0;
			soundOn.gameObject.SetActive (false);
			soundOff.gameObject.SetActive (true);
		}

		if (Advertisement.isSupported)
		{
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}

	    // On first launch the flag is set, and Random.Range(0, 4) yields 0 to 3, so an ad shows
	    // one time in four. Later launches always schedule it after 0.5 s. Invoke looks the method
	    // up by its name string, so renaming ShowAd breaks both calls.
	    if(PlayerPrefs.GetInt("FirstTime", 0) == 0) {
			PlayerPrefs.SetInt("FirstTime", 1);
			int randomNumber = Random.Range(0, 4);
			if(randomNumber == 0) {
            	Invoke("ShowAd", 0f);
			}
		} else {
			Invoke("ShowAd", 0.5f);
		}
	}

	void ShowAd() {
		// The int overload excludes the maximum, so the index runs from 0 to Length - 1.
		int number = Random.Range(0, GameAd.Length);
		GameAd [number].SetActive (true);
	}

	void Update()
	{
		// The balance is re-read every frame, so coins added by AdCallbackHandler show without an
		// explicit refresh.
		Coins.text = string.Empty+PlayerPrefs.GetInt("MoneyCount",0);
	}
	/// <summary>
	/// Advances the stored mode 0→1→2→0 and shows the matching control. For example, stored 2
	/// activates controls[0] and stores 0.
	/// </summary>
	public void Steering()
	{
		steeringcontrols = PlayerPrefs.GetInt ("steering", 0);
		switch (steeringcontrols) {
		case 0:
			controls[0].gameObject.SetActive(false);
			controls[1].gameObject.SetActive(true);
			controls[2].gameObject.SetActive(false);
			PlayerPrefs.SetInt ("steering",1);
			break;
		case 1:
			controls[0].gameObject.SetActive(false);
			controls[1].gameObject.SetActive(false);
			controls[2].gameObject.SetActive(true);
			PlayerPrefs.SetInt ("steering",2);
			break;
		case 2:
			controls[0].gameObject.SetActive(true);
			controls[1].gameObject.SetActive(false);
			controls[2].gameObject.SetActive(false);
			PlayerPrefs.SetInt ("steering",0);
			break;

			
		}
	}

	/// <summary>
	/// Shows the loaded interstitial, then requests the next one before switching to scene index 1.
	/// </summary>
	public void VehicleSelection()
	{
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
		LoadingImage.SetActive(true);
		Application.LoadLevel(1);
	}
	/// <summary>
	/// Logs to GoogleAnalytics only when its instance exists; the link opens either way.
	/// </summary>
	public void RateGame(string link)
	{
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("Clicked Ad " + link);
		}
		Application.OpenURL(link);

	}
	public void MoreGames(string link)
	{
		Application.OpenURL(link);
	}

	/// <summary>
	/// If the zone is not ready, nothing is shown and no callback fires.
	/// </summary>
	public void ShowUnityAd(string zone = "rewardedVideo")
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = AdCallbackHandler;

		if (Advertisement.IsReady (zone) && Advertisement.isInitialized) {
			Advertisement.Show (zone, options);
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
	}

	void AdCallbackHandler(ShowResult optionsResult)
	{
		switch (optionsResult) {
		case ShowResult.Finished:
			// Only a finished view pays. For example, a balance of 350 becomes 550; skipped and
			// failed views change nothing.
			PlayerPrefs.SetInt("MoneyCount",PlayerPrefs.GetInt("MoneyCount",0)+200);
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad Skipped");
			break;
		case ShowResult.Failed:
			Debug.Log("Ad failed");
			break;
		}
	}
	/// <summary>
	/// Inverts the stored setting and applies it, matching the state Start restores.
	/// </summary>
	public void AudioToggle()
	{
		music = PlayerPrefs.GetInt ("music", 0);
		if (music == 0) {
			AudioListener.volume = 0;
			PlayerPrefs.SetInt ("music", 1);
			soundOn.gameObject.SetActive (false);
			soundOff.gameObject.SetActive(true);
		} else {
			AudioListener.volume = 1;
			PlayerPrefs.SetInt ("music", 0);
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive (false);
		}
	}

	public void TestUnlockAll()
	{
		// The value read here is overwritten at once, so "NoAds" always ends as 1.
		int NoADS = PlayerPrefs.GetInt("NoAds",0);
		NoADS = 1;
		PlayerPrefs.SetInt("NoAds",NoADS);
		AdmobAd.Instance().DisableAd();
		// String concatenation makes these keys "ChapterSelection2" and "ChapterSelection3".
		PlayerPrefs.SetInt("ChapterSelection"+2,1);
		PlayerPrefs.SetInt("ChapterSelection"+3,1);
		PlayerPrefs.SetInt("IsVehicle1Bought?",1);
		PlayerPrefs.SetInt("IsVehicle2Bought?",1);
		PlayerPrefs.SetInt("IsVehicle3Bought?",1);
		PlayerPrefs.SetInt("IsVehicle4Bought?",1);
		PlayerPrefs.SetInt("IsVehicle5Bought?",1);
		PlayerPrefs.SetInt("IsVehicle6Bought?",1);
		PlayerPrefs.SetInt("IsVehicle7Bought?",1);
		PlayerPrefs.SetInt("IsVehicle8Bought?",1);
		PlayerPrefs.SetInt("sahne2",1);
		PlayerPrefs.SetInt("sahne3",1);
		PlayerPrefs.SetInt("sahne4",1);
		PlayerPrefs.SetInt("sahne5",1);
		PlayerPrefs.SetInt("sahne6",1);
		PlayerPrefs.SetInt("sahne7",1);
		PlayerPrefs.SetInt("sahne8",1);
		PlayerPrefs.SetInt("sahne9",1);
		PlayerPrefs.SetInt("sahne10",1);
		PlayerPrefs.SetInt("unlocklevels",1);

	}

}

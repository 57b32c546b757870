/*
 * Ends a level when the player touches an object tagged Finish. It pays the mission reward into
 * MoneyCount, shows a panel, raises the unlocked level count for the chapter and writes the
 * chapter and mode unlock keys that VehicleSelection reads. Each trigger checks the other script's
 * static flag, LevelDone or gameOver.GameIsOver, so a win and a loss cannot both fire.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class finishScript : MonoBehaviour {
	private string levelname;
	public GameObject LevelCompleted;
	public GameObject RateUsPanel;
	public static bool LevelDone=false;
	/// <summary>
	/// Static, so the count carries across scene loads.
	/// </summary>
	public static int TimesPlayed;


	private int levelNo;
	private int noOfLevelsUnlocked;
	private int chapterNo;
	private int ModeNo;

	void Start () {

		levelNo = PlayerPrefs.GetInt ("LevelNo",1);
		chapterNo= PlayerPrefs.GetInt ("ChapterNo",1);
		ModeNo=PlayerPrefs.GetInt("ModeNo",1);
		noOfLevelsUnlocked = PlayerPrefs.GetInt ("NoOfLevelsUnlocked"+chapterNo,1);
		levelname=Application.loadedLevelName;
		if (Advertisement.isSupported) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		}

		if (GoogleAnalytics.instance != null) {
			GoogleAnalytics.instance.LogScreen ("Playing "+levelname);
		}

	}

	void OnTriggerEnter(Collider col){
		if (col.tag == "Finish" && !LevelDone && !gameOver.GameIsOver) {
			
			TimesPlayed++;
			LevelDone=true;
			PlayerPrefs.SetInt("MoneyCount",PlayerPrefs.GetInt("MoneyCount",0)+PlayerPrefs.GetInt("MissionReward",200));
			Invoke("ShowAds",1f);

			PlayerPrefs.Save();
			// Every third completion (3, 6, 9) shows the rate-us panel in place of LevelCompleted.
			if(TimesPlayed%3==0 && TimesPlayed>1)
			{
				RateUsPanel.gameObject.SetActive(true);
				
			}
			else
			{
				
				LevelCompleted.SetActive(true);
			}
					


			// Only finishing the highest unlocked level unlocks the next one, so replays of
			// earlier levels change nothing. For example, levelNo 9 with 9 unlocked raises the
			// count to 10; in chapter 1 and mode 1 that writes ChapterSelection2 and
			// ModeSelection2.
			if(levelNo==noOfLevelsUnlocked){

				noOfLevelsUnlocked=noOfLevelsUnlocked+1;
				PlayerPrefs.SetInt("NoOfLevelsUnlocked"+chapterNo,noOfLevelsUnlocked);
			}



			// Chapters 1 and 2 need 10 unlocked levels and chapters 3 and 4 need 5. The key
			// written is the stored ChapterNo plus one.
			switch(chapterNo)
			{
			case 1:
				if(noOfLevelsUnlocked>=10){
					PlayerPrefs.SetInt("ChapterSelection"+(PlayerPrefs.GetInt("ChapterNo",1)+1),1);
			}
				break;

			case 2:
				if(noOfLevelsUnlocked>=10){
					PlayerPrefs.SetInt("ChapterSelection"+(PlayerPrefs.GetInt("ChapterNo",1)+1),1);
				}
				break;
		
			case 3:
				if(noOfLevelsUnlocked>=5){
					PlayerPrefs.SetInt("ChapterSelection"+(PlayerPrefs.GetInt("ChapterNo",1)+1),1);
				}
				break;

			case 4:
				if(noOfLevelsUnlocked>=5){
					PlayerPrefs.SetInt("ChapterSelection"+(PlayerPrefs.GetInt("ChapterNo",1)+1),1);
				}
				break;
			}

			switch(ModeNo)
			{
			case 1:
				if(noOfLevelsUnlocked>=10){
					PlayerPrefs.SetInt("ModeSelection"+(PlayerPrefs.GetInt("ModeNo",1)+1),1);
				}
				break;
			
			case 2:
				if(noOfLevelsUnlocked>=10){
					PlayerPrefs.SetInt("ModeSelection"+(PlayerPrefs.GetInt("ModeNo",1)+1),1);
				}
				break;
			
			case 3:
				if(noOfLevelsUnlocked>=10){
					PlayerPrefs.SetInt("ModeSelection"+(PlayerPrefs.GetInt("ModeNo",1)+1),1);
				}
				break;

			case 4:
				if(noOfLevelsUnlocked>=5){
					PlayerPrefs.SetInt("ModeSelection"+(PlayerPrefs.GetInt("ModeNo",1)+1),1);
				}
				break;
			
			}


			
			
		}
		
	}

	/// <summary>
	/// Schedules muting for 2 seconds later. Then, when NoAds is 1, it draws 0, 1 or 2: a 1 tries
	/// Unity Ads and falls back to AdMob if no ad is ready, and anything else uses AdMob.
	/// </summary>
	void ShowAds()
	{
		Invoke ("MuteVolume", 2f);

		if (PlayerPrefs.GetInt ("NoAds", 0) == 1) {
			
			int randomInt= Random.Range(0,3);
			
			
			if(randomInt==1)
			{
				if (Advertisement.IsReady ()) {
					if (Advertisement.isInitialized) {
						Advertisement.Show ();
						Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
					}
				} else {
					
					AdmobAd.Instance().ShowInterstitialAd();
					AdmobAd.Instance().LoadInterstitialAd(true);
				}
				
				
			}
			else
			{
				AdmobAd.Instance().ShowInterstitialAd();
				AdmobAd.Instance().LoadInterstitialAd(true);
			}
		}
	}

	void MuteVolume()
	{
		AudioListener.volume = 0;
	}

}

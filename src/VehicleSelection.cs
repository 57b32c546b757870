/*
 * Runs the vehicle, chapter and mode menus, with their state kept in PlayerPrefs. Start loads
 * money and mute state. Update re-reads money, ownership flags and unlock flags every frame, then
 * shows either the buy controls or the select button for the vehicle at the static VehicleNumber.
 * NextVehicle and PreviousVehicle move that index, BuyVehicle spends stored money to set an
 * ownership key, and SelectedVehicle saves the index. SelectionChapter and ModeSelectionFun check
 * unlock keys that finishScript writes before opening the next menu or loading scene 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VehicleSelection : MonoBehaviour {
	public GameObject[] Vehicle;
	public Button BuyBtn;
	public Button SelectBtn;
	public GameObject NotEnoughMoney;
	public GameObject PricePanel;
	public GameObject loadingImage;
	public GameObject MenuPanel;
	public Text MoneyTxt;
	public Text VehiclePriceText;
	public AudioClip BuySound;
	public AudioSource audio;
	/// <summary>
	/// Cached copy of the MoneyCount key. Update overwrites it from PlayerPrefs every frame, so
	/// writes to the key from elsewhere, such as the rewarded ad bonus, show up within a frame.
	/// </summary>
	private int Money;
	public GameObject Cylinder;
	public GameObject[] BuyChapter;
	public GameObject[] BuyMode;
	public GameObject ChapterSelectionPanel;
	/// <summary>
	/// Ownership flag per vehicle index, 1 when owned. Only indices 0 to 10 are filled, from keys
	/// IsVehicle1Bought? to IsVehicle11Bought?, so each key's number is the index plus one.
	/// </summary>
	private int[] CarBought = new int[15];

	float Speed = 10F;
	/// <summary>
	/// Price per vehicle index, read at the same index as Vehicle and CarBought, so it needs at
	/// least as many entries as Vehicle.
	/// </summary>
	public int[] VehiclePrice;
	public GameObject VehicleInAppPanel;
	public Text VehicleInAppPrice;

	public static VehicleSelection vSelectionInstance;

	public GameObject SelectSuvVehicle;
	public GameObject ModeSelectionPanel;
	public GameObject[] ChapterLocks;
	public GameObject[] ModeLocks;


	/// <summary>
	/// Index of the vehicle on display. It is static, and it is reset to 0 in Start and again just
	/// before the gameplay scene loads.
	/// </summary>
	public static int VehicleNumber = 0;
	void Start(){

		VehicleNumber = 0;

		if (Advertisement.isSupported) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		}
		// A stored music value of 0 means sound on; any other value silences the whole listener.
		int MutePrefs = PlayerPrefs.GetInt ("music", 0);
		if (MutePrefs == 0) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		Money = PlayerPrefs.GetInt ("MoneyCount", 0);
		MoneyTxt.text = "$"+Money;
	}

	void Update(){

		// Lock overlays hide once finishScript has written the matching unlock key: chapter 2
		// clears ChapterLocks[0], and modes 2 and 3 clear ModeLocks[0] and ModeLocks[1].
		if(PlayerPrefs.GetInt("ChapterSelection"+2,0)==1)
		{
			ChapterLocks[0].gameObject.SetActive(false);		
		}

		if(PlayerPrefs.GetInt("ModeSelection"+2,0)==1)
		{
			ModeLocks[0].gameObject.SetActive(false);		
		}

		if(PlayerPrefs.GetInt("ModeSelection"+3,0)==1)
		{
			ModeLocks[1].gameObject.SetActive(false);		
		}


		// Ownership is reloaded every frame; vehicle 1 defaults to owned, so index 0 never shows
		// the buy controls.
		CarBought[0] = PlayerPrefs.GetInt ("IsVehicle1Bought?", 1);
		CarBought[1] = PlayerPrefs.GetInt ("IsVehicle2Bought?", 0);
		CarBought[2] = PlayerPrefs.GetInt ("IsVehicle3Bought?", 0);
		CarBought[3] = PlayerPrefs.GetInt ("IsVehicle4Bought?", 0);
		CarBought[4] = PlayerPrefs.GetInt ("IsVehicle5Bought?", 0);
		CarBought[5] = PlayerPrefs.GetInt ("IsVehicle6Bought?", 0);
		CarBought[6] = PlayerPrefs.GetInt ("IsVehicle7Bought?", 0);
		CarBought[7] = PlayerPrefs.GetInt ("IsVehicle8Bought?", 0);
		CarBought[8] = PlayerPrefs.GetInt ("IsVehicle9Bought?", 0);
		CarBought[9] = PlayerPrefs.GetInt ("IsVehicle10Bought?", 0);
		CarBought [10] = PlayerPrefs.GetInt ("IsVehicle11Bought?", 0);

		Money = PlayerPrefs.GetInt ("MoneyCount", 0);
		// Turns the display cylinder 0.2 degrees about its vertical axis each frame.
		Cylinder.transform.Rotate (0.0F, -0.2F, 0.0F);


		if (Input.GetKey ("escape")) {
			loadingImage.gameObject.SetActive (true);
			Application.LoadLevel (0);
		}
		MoneyTxt.text = string.Empty + Money;


		// An unowned vehicle shows its price and the buy button. Indices 8 and 10 also show an
		// in-app offer panel with a fixed price label; every other index hides that panel.
		if (CarBought [VehicleNumber] == 0) {
		
			switch(VehicleNumber)
			{
			case 8:
				VehicleInAppPanel.SetActive(true);
				VehicleInAppPrice.text="$4.99";
				break;
			case 10:
				VehicleInAppPanel.SetActive(true);
				VehicleInAppPrice.text="$19.99";
				break;
			default:
				Debug.Log("hids");
				
				VehicleInAppPanel.SetActive(false);
				break;

			}
			PricePanel.gameObject.SetActive (true);
			// For example, VehicleNumber 3 with VehiclePrice[3] of 5000 shows $5000.
			VehiclePriceText.text = "$"+VehiclePrice [VehicleNumber];


			BuyBtn.gameObject.SetActive (true);
			SelectBtn.gameObject.SetActive (false);
		}

		else {
			VehicleInAppPanel.SetActive (false);
			PricePanel.gameObject.SetActive (false);
			BuyBtn.gameObject.SetActive (false);
			SelectBtn.gameObject.SetActive (true);
		}

	}
	/// <summary>
	/// Steps forward and wraps. With 11 vehicles, pressing at index 10 hides vehicle 10 and shows
	/// vehicle 0; otherwise the next vehicle is activated before the previous one is hidden.
	/// </summary>
	public void NextVehicle(){
		
		if (VehicleNumber != Vehicle.Length-1) {
			VehicleNumber += 1;
			Vehicle[VehicleNumber].gameObject.SetActive (true);
			Vehicle[VehicleNumber-1].gameObject.SetActive (false);
		}
		else {
			Vehicle[VehicleNumber].gameObject.SetActive (false);
			VehicleNumber = 0;
			Vehicle[VehicleNumber].gameObject.SetActive (true);
		}
		
		
	}
	
	/// <summary>
	/// Mirror of NextVehicle: at index 0 it wraps to the last entry of Vehicle.
	/// </summary>
	public void PreviousVehicle(){
		
		if (VehicleNumber != 0) {
			VehicleNumber -= 1;
			Vehicle[VehicleNumber].gameObject.SetActive (true);
			Vehicle[VehicleNumber+1].gameObject.SetActive (false);
		}
		else {
			Vehicle[VehicleNumber].gameObject.SetActive (false);
			VehicleNumber = Vehicle.Length-1;
			Vehicle[VehicleNumber].gameObject.SetActive (true);
		}
	}



	/// <summary>
	/// Indices 1 to 10 each have an identical block that differs only in the key written (index
	/// plus one). Index 0 has no block, and other indices do nothing. On a purchase the price is
	/// subtracted, then MoneyCount, the ownership key and CarBought are updated. For example, Money
	/// 500 and price 300 leaves 200. When money is short, NotEnoughMoney is shown and MenuPanel is
	/// hidden instead.
	/// </summary>
	public void BuyVehicle()
	{
		
		if (VehicleNumber == 1)
		{
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);

				PlayerPrefs.SetInt("IsVehicle2Bought?",1);
				CarBought[VehicleNumber]=1;
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
			
		}
		
		if (VehicleNumber == 2)
		{
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle3Bought?",1);
				CarBought[VehicleNumber]=1;
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
			
		}
		
		
		
		if (VehicleNumber == 3)
		{
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle4Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}
		
		
		if (VehicleNumber == 4) {
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle5Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
			
		}
		
		if (VehicleNumber == 5) {
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle6Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}
		
		
		if (VehicleNumber == 6) {
			
			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle7Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}
		
		if (VehicleNumber == 7) {
			
			if (Money >= VehiclePrice [VehicleNumber]) {
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle8Bought?",1);
				CarBought[VehicleNumber]=1;

				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
			
		}
		
		if (VehicleNumber == 8) {
			
			if (Money >= VehiclePrice [VehicleNumber]) {
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle9Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}

		
		if (VehicleNumber == 9) {
			
			if (Money >= VehiclePrice [VehicleNumber]) {
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);

				PlayerPrefs.SetInt("IsVehicle10Bought?",1);
				CarBought[VehicleNumber]=1;
				
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}
		

		
		if (VehicleNumber == 10)
		{

			if (Money >= VehiclePrice [VehicleNumber])
			{
				
				audio.clip = BuySound;
				audio.Play ();
				
				Money=Money-VehiclePrice[VehicleNumber];
				PlayerPrefs.SetInt("MoneyCount",Money);
				PlayerPrefs.SetInt("IsVehicle11Bought?",1);
				CarBought[VehicleNumber]=1;
				
			}
			else if (Money < VehiclePrice [VehicleNumber]) {
				
				NotEnoughMoney.gameObject.SetActive (true);
				MenuPanel.gameObject.SetActive (false);
				
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Stores the shown index under SelectedVehicle, which SelectionChapter checks for chapter 2.
	/// The analytics call runs only when its instance exists.
	/// </summary>
	public void SelectedVehicle()
	{
		if (GoogleAnalytics.instance != null) {
			GoogleAnalytics.instance.LogScreen ("Playing with Vehicle Number" + VehicleNumber);
		}

		PlayerPrefs.SetInt ("SelectedVehicle", VehicleNumber);
	}

	/// <summary>
	/// Chapter 1 is marked unlocked first, so it always passes the check. Unlocked chapter 1 opens
	/// the mode menu. Chapter 2 does the same only when the saved vehicle is 0 or 1, and otherwise
	/// shows SelectSuvVehicle. Unlocked chapters above 2 match no case, so nothing happens. A
	/// locked chapter opens BuyChapter[ChapterNo - 2], so chapter 2 uses entry 0, and hides the
	/// chapter menu.
	/// </summary>
	public void SelectionChapter(int ChapterNo)
	{
		
		PlayerPrefs.SetInt ("ChapterSelection" + 1, 1);
		if (PlayerPrefs.GetInt ("ChapterSelection" + ChapterNo, 0) == 1) {
		switch(ChapterNo)
		{
		
		case 1:
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.instance.LogScreen ("Playing with Chapter " + ChapterNo);
			}
			PlayerPrefs.SetInt ("ChapterNo", ChapterNo);		
			ModeSelectionPanel.SetActive(true);
			ChapterSelectionPanel.SetActive(false);
			break;
		
		case 2:
			
			if (PlayerPrefs.GetInt ("SelectedVehicle", 0) < 2) {
				if (GoogleAnalytics.instance != null) {
					GoogleAnalytics.instance.LogScreen ("Playing with Chapter " + ChapterNo);
				}
				PlayerPrefs.SetInt ("ChapterNo", ChapterNo);
				ModeSelectionPanel.SetActive(true);
				ChapterSelectionPanel.SetActive(false);
				
			} else {
				SelectSuvVehicle.gameObject.SetActive(true);
			
			}
			
			break;		
			
		

		}
	  
	}
		else {
			BuyChapter[ChapterNo-2].gameObject.SetActive(true);
			
			ChapterSelectionPanel.gameObject.SetActive(false);

		}

	}

	/// <summary>
	/// Same pattern for modes, with mode 1 always marked unlocked. An unlocked mode shows the
	/// loading image and tries an interstitial. It then stores ModeNo, which gameOver reads, resets
	/// VehicleNumber and loads scene 2. A locked mode opens BuyMode[ModeNo - 2] and hides the mode
	/// menu.
	/// </summary>
	public void ModeSelectionFun(int ModeNo)
	{
		
		PlayerPrefs.SetInt ("ModeSelection" + 1, 1);
		if (PlayerPrefs.GetInt ("ModeSelection" + ModeNo, 0) == 1) {
			loadingImage.gameObject.SetActive (true);
			ShowInterstitial();
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.instance.LogScreen ("Playing with Mode " + ModeNo);
			}

			PlayerPrefs.SetInt ("ModeNo", ModeNo);
			VehicleNumber = 0;
			Application.LoadLevel (2);


		} else {
			
			BuyMode[ModeNo-2].gameObject.SetActive(true);
			
			ModeSelectionPanel.gameObject.SetActive(false);
			
			
		}
		
	}

	/// <summary>
	/// Shows an AdMob interstitial and requests the next one, but only when the stored NoAds value
	/// equals 1.
	/// </summary>
	void ShowInterstitial()
	{
		if (PlayerPrefs.GetInt ("NoAds", 0) == 1) {
			AdmobAd.Instance().ShowInterstitialAd();
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
	}
	
	public void Back()
	{
		
		loadingImage.gameObject.SetActive (true);
		Application.LoadLevel (0);
	}
	/// <summary>
	/// Plays a Unity Ads placement, rewardedVideo by default, only if it is ready and the service
	/// is initialized. The outcome arrives in AdCallbackHandler.
	/// </summary>
	public void ShowUnityAd(string zone = "rewardedVideo") {
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackHandler;
		
		if (Advertisement.IsReady (zone)) {
			if (Advertisement.isInitialized) {
				Advertisement.Show (zone, options);
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
			}
		}
	}
	/// <summary>
	/// A finished ad adds 200 to the stored MoneyCount rather than to the Money field; Update picks
	/// up the new total on its next read. Skips and failures grant nothing.
	/// </summary>
	void AdCallbackHandler(ShowResult optionsResult) {
		switch (optionsResult) {
		case ShowResult.Finished:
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
	/// Reloads the same ownership keys Update reads, so CarBought reflects saved purchases without
	/// waiting for the next frame.
	/// </summary>
	public void VehiclePurchasingResult()
	{
		Debug.Log ("wtf");
		CarBought[0] = PlayerPrefs.GetInt ("IsVehicle1Bought?", 1);
		CarBought[1] = PlayerPrefs.GetInt ("IsVehicle2Bought?", 0);
		CarBought[2] = PlayerPrefs.GetInt ("IsVehicle3Bought?", 0);
		CarBought[3] = PlayerPrefs.GetInt ("IsVehicle4Bought?", 0);
		CarBought[4] = PlayerPrefs.GetInt ("IsVehicle5Bought?", 0);
		CarBought[5] = PlayerPrefs.GetInt ("IsVehicle6Bought?", 0);
		CarBought[6] = PlayerPrefs.GetInt ("IsVehicle7Bought?", 0);
		CarBought[7] = PlayerPrefs.GetInt ("IsVehicle8Bought?", 0);
		CarBought[8] = PlayerPrefs.GetInt ("IsVehicle9Bought?", 0);
		CarBought[9] = PlayerPrefs.GetInt ("IsVehicle10Bought?", 0);
		CarBought [10] = PlayerPrefs.GetInt ("IsVehicle11Bought?", 0);
	}
}

/*
 * Hooks a logging handler onto each of the twelve static AdmobAdAgent events while enabled,
 * printing the handler name when debug is set. Awake passes a static flag and this game object to
 * AdmobAdAgent.RetainGameObject, then calls AdmobAd.Instance(). OnEnable and OnDisable add and
 * remove the same handlers, so events reach this component only while it is enabled. The
 * interstitial-failure handler also falls back to showing a Unity Ads placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class AdmobAdListener : MonoBehaviour
{
	/////////////////////////////////////////////
	// Global variables
	/////////////////////////////////////////////
	public bool debug = true;
	
	/////////////////////////////////////////////
	// Private static variables
	/////////////////////////////////////////////
	private static bool _instanceFound=false;
	
	/////////////////////////////////////////////
	// Unity's built-in callback
	/////////////////////////////////////////////
	void Awake () {
		// The flag goes in by reference, so any change RetainGameObject makes is seen by the next
		// AdmobAdListener that wakes.
		AdmobAdAgent.RetainGameObject (ref _instanceFound, this.gameObject);
		// The returned instance is discarded.
		AdmobAd.Instance ();
	}
	
	void OnEnable() {
		AdmobAdAgent.OnReceiveAd		+= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen		+= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen		+= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication	+= OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial        += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial            += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial            += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial    += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown        += OnAdShown;
		AdmobAdAgent.OnAdHidden            += OnAdHidden;
	}
	
	/// <summary>
	/// Mirrors OnEnable handler for handler; without it the static events would keep references to
	/// a disabled or destroyed component and keep calling it.
	/// </summary>
	void OnDisable() {
		AdmobAdAgent.OnReceiveAd		-= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen		-= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen		-= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication	-= OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial        -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial            -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial            -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial    -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown        -= OnAdShown;
		AdmobAdAgent.OnAdHidden            -= OnAdHidden;
	}

	/////////////////////////////////////////////
	// Google Mobile AD callback functions
	/////////////////////////////////////////////
	void OnReceiveAd () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnReceiveAd() Fired.");
		}
	}

	/// <summary>
	/// err is only appended to the log text and is not inspected.
	/// </summary>
	void OnFailedToReceiveAd (string err) {
		if (debug) {
			print ( this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
		}
	}
	
	void OnPresentScreen () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnPresentScreen() Fired.");
		}
	}
	
	void OnDismissScreen () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnDismissScreen() Fired.");
		}
	}
	
	void OnLeaveApplication () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnLeaveApplication() Fired.");
		}
	}
	
	void OnReceiveAdInterstitial () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
		}
	}
	
	/// <summary>
	/// When an AdMob interstitial fails, this falls back to Unity Ads.
	/// </summary>
	void OnFailedToReceiveAdInterstitial (string err) {
		if (debug) {
			print ( this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		}
		// Both checks must pass; if Unity Ads is not ready or not initialized, the failure is only
		// logged.
		if (Advertisement.IsReady () && Advertisement.isInitialized) {
			Advertisement.Show ();
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
	}
	
	void OnPresentScreenInterstitial () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		}
	}
	
	void OnDismissScreenInterstitial () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
		}
	}
	
	void OnLeaveApplicationInterstitial () {
		if (debug) {
			print ( this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		}
	}
	
	void OnAdShown()
	{
		if (debug) {
			print (this.GetType ().ToString () + " - OnAdShown() Fired.");
		}
	}
	
	void OnAdHidden()
	{
		if (debug) {
			print (this.GetType ().ToString () + " - OnAdHidden() Fired.");
		}
	}
	
}

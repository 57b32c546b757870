// Stand-in for the AdMob plugin (AdmobAd, AdmobAdAgent), an ad service that can't be had here.
// One interstitial can be loaded and shown; each step raises the plugin's events, and nothing is
// shown after DisableAd.
using System;
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance;
	bool loaded, disabled;

	public static AdmobAd Instance() => instance ??= new AdmobAd();

	internal static void Reset() => instance = null;

	public void LoadInterstitialAd(bool autoShow)
	{
		if (disabled) return;
		loaded = true;
		AdmobAdAgent.OnReceiveAdInterstitial?.Invoke();
	}

	public void ShowInterstitialAd()
	{
		if (disabled) return;
		if (!loaded)
		{
			AdmobAdAgent.OnFailedToReceiveAdInterstitial?.Invoke("no interstitial loaded");
			return;
		}
		loaded = false;
		AdmobAdAgent.OnPresentScreenInterstitial?.Invoke();
		AdmobAdAgent.OnDismissScreenInterstitial?.Invoke();
	}

	public void DisableAd() => disabled = true;
}

public static class AdmobAdAgent
{
	public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
	public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial,
		OnLeaveApplicationInterstitial, OnAdShown, OnAdHidden;

	static GameObject retained;

	/// <summary>The first object is kept across scene loads; a later one, while that lives, is destroyed.</summary>
	public static void RetainGameObject(ref bool found, GameObject go)
	{
		if (found && retained)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		found = true;
		retained = go;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
}

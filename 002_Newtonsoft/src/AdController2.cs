/*
 * Keeps one persistent controller object that owns one AdBanner per banner type and shows at most
 * one of them at a time. The static entry points forward to the instance and do nothing, or return
 * false, while no instance exists. When billing reports completed purchases, no ad is shown and
 * the caller's callback is invoked at once. A coroutine polls every banner every two seconds.
 * Full-screen requests go through a shared counter, so only every third one tries to show an ad.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdController2 : MonoBehaviour
{
	public static readonly int StartFullScreenAdAttemps = 3;
	public static AdController2 Instance { get; private set; }
	public static int StartFullScreenAdAttempsCount { get; private set; }
	public static bool IsAdsDisabled { get { return BillingController.Instance != null && BillingController.Instance.HasCompletePurchases; } }


	AdBanner _currentAd;
	readonly AdBanner[] _adBanners = new AdBanner[AdBanner.BannerTypesCount];


	public static void Init() {
		if (Instance != null)
			return;

		// An existing controller in the scene also stops creation, even before its Awake has set
		// Instance.
		AdController2 oldController = FindObjectOfType<AdController2>();
		if (oldController != null)
			return;

		GameObject gameObject = new GameObject("AdController2");
		gameObject.AddComponent<AdController2>();
		 DontDestroyOnLoad(gameObject);
	}


	void Awake()
	{
		Instance = this;

		// The slot index equals the enum value, which is how InstanceShowAd finds the banner with
		// (int)bannerType; the enum values must run from 0 to BannerTypesCount - 1.
		for (var i = 0; i < AdBanner.BannerTypesCount; i++)
			_adBanners[i] = new AdBanner((AdBanner.AdBannerType) i);
	}

	void Destory() {
		if (Instance == this)
			Instance = null;
	}


	public static bool ShowAd(AdBanner.AdBannerType bannerType, Action adClosedCallback = null) {
		return Instance != null && Instance.InstanceShowAd(bannerType, adClosedCallback);
	}

	public static void HideAd() {
		if (Instance == null)
			return;
		Instance.InstanceHideAd();
	}

	bool InstanceShowAd(AdBanner.AdBannerType bannerType, Action adClosedCallback = null) {
		if (IsAdsDisabled) {
			adClosedCallback.UseCallback();
			return false;
		}

		// When the same type is already showing, it is not shown again; the callback runs and the
		// call counts as a success.
		if (_currentAd != null && _currentAd.BannerType == bannerType && _currentAd.IsShowing) {
			adClosedCallback.UseCallback();
			return true;
		}

		// The previous banner is hidden first, so only one stays visible.
		InstanceHideAd();
		_currentAd = _adBanners[(int) bannerType];

		return _currentAd.Show(adClosedCallback);
	}
	void InstanceHideAd() {
		// A banner that has stopped showing stays as _currentAd until another one replaces it.
		if (_currentAd == null || !_currentAd.IsShowing)
			return;

		_currentAd.Hide();
		_currentAd = null;
	}
	void Start() {
		StartCoroutine(UpdateBannersCoroutine(2.0f));
	}

	IEnumerator UpdateBannersCoroutine(float delay) {
		while (true) {
			foreach (AdBanner banner in _adBanners)
				banner.Update();

			yield return new WaitForSeconds(delay);
		}
	}


	public static void IterateFullscreenAd(Action callback = null) {
		if (IsAdsDisabled) {
			callback.UseCallback();
			return;
		}

		// The counter starts at 0: calls one and two raise it to 1 and 2 and only run the
		// callback, and call three raises it to 3 and tries the ad. If Show fails, the counter
		// stays at 3 or above, so the next call tries again.
		if (++StartFullScreenAdAttempsCount < StartFullScreenAdAttemps) {
			callback.UseCallback();
			return;
		}

		if (ShowAd(AdBanner.AdBannerType.FullScreen, callback))
			StartFullScreenAdAttempsCount = 0;
	}
}

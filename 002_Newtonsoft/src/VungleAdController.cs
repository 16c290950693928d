using UnityEngine;
using System;

public class VungleAdController
{
	// Use this for initialization
	public static void Init ()
	{
		Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
	}

	public static bool ShowAd(Action callback)
	{
		// With no ad available, UseCallback is still called on the callback and false is returned,
		// so callers go on either way.
		if (Vungle.isAdvertAvailable() == false)
		{
			callback.UseCallback();
			return false;
		}
		// Declared as null first so the lambda can refer to itself and unsubscribe once the ad
		// ends, firing only once per ShowAd call.
		Action endAction = null;
		endAction = () => {
			Vungle.onAdEndedEvent -= endAction;
			callback.UseCallback();
		};
		Vungle.onAdEndedEvent += endAction;
		// Ad sound stays on if either sound effects or music is enabled.
		Vungle.setSoundEnabled(SoundController.Instance.EffectsEnabled || SoundController.Instance.MusicEnabled);
		Vungle.playAd(false, string.Empty);
		return true;
	}
}

// Stand-in for the Vungle video-ad plug-in: no ad network behind it. It records what it was asked;
// an ad is available only when the host says so, and a played ad ends at once.
using System;
using System.Collections.Generic;

public static class Vungle
{
    public static readonly List<string> Asked = new List<string>();

    /// <summary>Set by the host: whether the network has an ad ready.</summary>
    public static bool AdvertAvailable;

    public static event Action onAdEndedEvent;

    public static void init(string androidAppId, string iosAppId)
    {
        Asked.Add("init " + androidAppId + " " + iosAppId);
    }

    public static bool isAdvertAvailable()
    {
        return AdvertAvailable;
    }

    public static void setSoundEnabled(bool isEnabled)
    {
        Asked.Add("setSoundEnabled " + isEnabled);
    }

    public static void playAd(bool incentivized, string user)
    {
        Asked.Add("playAd");
        onAdEndedEvent?.Invoke();
    }
}

// Stand-in for the AppsFlyer install-tracking plug-in: it records what it was asked.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static readonly List<string> Asked = new List<string>();

    public static void setAppsFlyerKey(string key)
    {
        Asked.Add("setAppsFlyerKey " + key);
    }

    public static void trackAppLaunch()
    {
        Asked.Add("trackAppLaunch");
    }
}

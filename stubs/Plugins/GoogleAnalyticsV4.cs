// Stand-in for the Google Analytics v4 plug-in: it sends no hits, it records what it was asked.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    public static readonly List<string> Asked = new List<string>();

    /// <summary>
    /// Never read in this stub, which sends no hits whether or not it is set; in the plug-in, a dry
    /// run keeps hits from being dispatched.
    /// </summary>
    public bool dryRun;

    void Awake()
    {
        instance = this;
    }

    public void StartSession() { Asked.Add("StartSession"); }

    public void StopSession() { Asked.Add("StopSession"); }

    public void DispatchHits() { Asked.Add("DispatchHits"); }

    public void LogScreen(string title) { Asked.Add("LogScreen " + title); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Asked.Add("LogEvent " + category + " | " + action + " | " + label + " | " + value);
    }

    public void LogItem(string transId, string name, string sku, string category, double price, long quantity, string currency)
    {
        Asked.Add("LogItem " + transId + " | " + name + " | " + sku + " | " + category + " | " + price + " | " + quantity + " | " + currency);
    }

    public void LogTransaction(string transId, string affiliation, double revenue, double tax, double shipping, string currency)
    {
        Asked.Add("LogTransaction " + transId + " | " + affiliation + " | " + revenue + " | " + tax + " | " + shipping + " | " + currency);
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
        Asked.Add("LogException " + isFatal + " " + exceptionDescription);
    }
}

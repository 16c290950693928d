/*
 * Rate-us dialog whose buttons record the player's choice. It closes through the main menu when
 * one exists, and otherwise destroys itself. Whenever the object is destroyed, the current UTC
 * time is stored under LastRateDialogTime.
 */
using System;
using JetBrains.Annotations;
using ZentaRia.Utility;
using UnityEngine;

public class RateDialog : MonoBehaviour
{
    public UILabel RateText;
    public GameObject AskNeverAndLaterContainer;
    public GameObject AskLaterOnlyContainer;
    
    private bool _isDestroyed = false;

    void Start ()
    {
	    if (RateText == null)
	    {
	        return;
	    }

        Analytics.LogScreen("Rate");

	    RateText.text = Localization.Get("rate_us_gold_text").Replace("{0}", 25.ToString());
	}

    public void Init(bool showAskNever)
    {
        // Exactly one of the two button sets is active.
        NGUITools.SetActive(AskNeverAndLaterContainer, showAskNever);
        NGUITools.SetActive(AskLaterOnlyContainer, !showAskNever);
    }

    [UsedImplicitly]
    public void RateNow()
    {
        CallDestroy();

        InGameData.RateGame();
    }

    [UsedImplicitly]
    public void RateLater()
    {
        // Stored as a UTC file-time tick count written as a string.
        PlayerPrefs.SetString("LastRateDialogTime", TimeUtility.UtcNow.ToFileTimeUtc().ToString());
        CallDestroy();
    }

    [UsedImplicitly]
    public void RateNever()
    {
        InGameData.IsRated = true;
        CallDestroy();
    }

    /// <summary>
    /// Every destruction goes through RateLater, so the time is written even after RateNow or
    /// RateNever. CallDestroy's flag then stops the dialog from closing twice.
    /// </summary>
    void OnDestroy()
    {
        RateLater();
    }

    private void CallDestroy()
    {
        if (_isDestroyed)
        {
            return;
        }

        _isDestroyed = true;
        
        if (MainMenuController.Instance != null)
        {
            MainMenuController.Instance.HideDialog(false, null, null);
        }
        else
        {
            Destroy(gameObject); 
        }
    }
}

/*
 * Drives the gate-unlock dialog for the level currently chosen in InGameData. Start finds the gate
 * whose LevelSelector matches that level, or closes the dialog when none does. It fills the stars
 * label right away and the price label after the platform billing controller finishes
 * initializing. Opening with stars either closes the dialog or shows a not-enough-stars popup.
 */
using System.Linq;
using UnityEngine;

public class GateShopController : MonoBehaviour
{
    #region editorFields
    public UILabel TotalKeysLabel;
    public UILabel OpenGatePriceLabel;
    public UIButton AskKeyButton;
    public UIButton UseKeyButton;
    public UIButton InviteFriendsButton;
    public UILabel KeysCountForGateLabel;

    public UILabel PriceLabel;
    public UILabel FriendsToInviteLabel;
    public UILabel StarsCountLabel;
    #endregion

    #region unityMethods
    void Start()
    {
        FindGate();
        if (_gate == null)
        {
            Hide();
            return;
        }
        SetStarsCount();
        // The price is set in the callback because the regional product price is requested only
        // after billing initialization, whatever result it reports.
        BillingController.Instance.TryInitPlatformBillingController(rs => 
        {
            SetPrice();
        });
    }


    #endregion

    #region private members
    private Gate _gate;
    private bool _isPurchaseDone;

    private void SetStarsCount()
    {
        if (StarsCountLabel == null || _gate == null || !InGameData.Instance.ProgressLoaded || InGameData.Instance.Progress.PlayerProgress == null)
        {
            return;
        }
        // Shown with NGUI colour markup: red when stars are short, for example 5 of 12 gives
        // "[ff0000]5[-]/12".
        var color = PlayerProgressUtils.StarsCount < _gate.StarsToOpen ? "ff0000" : "ffffff";
        StarsCountLabel.text = "[" + color + "]" + PlayerProgressUtils.StarsCount + "[-]/" + _gate.StarsToOpen;
    }

    void SetPrice()
    {
        if(_gate == null || PriceLabel == null) 
            return;
        string price = BillingController.Instance.GetProductPriceForCurrentReginon(_gate.ProductType);
        PriceLabel.text = price;
    }

    void OnEnable()
    {
        if (_isPurchaseDone)
        {
            Hide();
        }
    }

    #endregion

    #region public methods

    private void Open()
    {
        // The camera is moved to the next level, if one exists, before the gate opens.
        if (_gate.LevelSelector.NextLevel != null)
            MainMenuCameraController.Instance.OnLevelTouch(_gate.LevelSelector.NextLevel.transform.position,false);

        _gate.Open();
    }

    public void Hide()
    {
        MainMenuController.Instance.HideDialog(false, null);
    }

    private void FindGate()
    {
        // Only the first gate matching the current level name is used; each candidate gate needs a
        // LevelSelector component.
        _gate = UnityEngine.Object.FindObjectsOfType<Gate>().FirstOrDefault(g => g.GetComponent<LevelSelector>().LevelName == InGameData.Instance.CurrentLevelName);
        if (_gate == null || KeysCountForGateLabel == null) return;
        KeysCountForGateLabel.text = _gate.KeysToOpen.ToString();
    }

    public void OpenWithStars()
    {
        if (_gate == null) return;

        // When the gate refuses to open, the popup appears and the dialog stays open.
        if (!_gate.TryOpenWithStars())
        {
            InGameData.ShowPopupDialog("not_engough_stars", null, null, PopupController.PopupType.None, false);
            return;
        }
        Hide();
    }
    #endregion
}

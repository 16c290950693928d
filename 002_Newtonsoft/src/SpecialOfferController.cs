/*
 * Offers item packs in a dialog based on how the player is doing. Deaths since the last combat
 * start are counted, and after two in a row, if no offer has been shown yet, a random pack fitting
 * the player's count of non-gate levels is offered. A separate call offers the no-lives pack once
 * lives reach zero. Start must run first: it loads the dialog and packs, starts the sale clock and
 * publishes Instance.
 */
using UnityEngine;
using FatalFight.Shop;
using System.Collections.Generic;
using System;

public class SpecialOfferController : MonoBehaviour
{
	public static SpecialOfferController Instance;
	
	GameObject _dialogPrefab;
	int _deathInRowCount;
	bool _isDialogShown;
	MainPackShopItem[] _packItems;
	
	public System.DateTime CountDownStartTime { get; private set; }
	public MainPackShopItem LastOpenedPack { get; set; }

	void Start ()
	{
		if (Instance == null) {
			CountDownStartTime = DateTime.Now;
			_dialogPrefab = Resources.Load<GameObject>("GUI/Dialogs/SpecialOffersDialog");
			_packItems = Resources.LoadAll<MainPackShopItem>("DesignData/Shops/ItemPacks");
			// Needs at least two loaded packs, since the next-to-last one becomes the default pack
			// for the sale countdown.
			LastOpenedPack = _packItems[_packItems.Length - 2];
			Instance = this;
		} else
			Debug.LogWarning("Second instance of SpecialOfferController found");
	}
	
	public void OnDeathEvent ()
	{
		_deathInRowCount++;
	}
	
	public void OnCombatStarted ()
	{
		_deathInRowCount = 0;
	}
	
	public void OnDialogShown ()
	{
		_isDialogShown = true;
	}
	
	public bool IsUserPathetic ()
	{
		return _deathInRowCount >= 2 && !_isDialogShown;
	}
	
	public SpecialOffersDialog TryShowNoLivesPackDialog (GameObject parent)
	{
		// The dialog's target can be null if no loaded pack has the no-lives product.
		if (LiveController.Instance.Lives != 0)
			return null;
		SpecialOffersDialog dialog = NGUITools.AddChild(parent, _dialogPrefab).GetComponent<SpecialOffersDialog>();
		dialog.TargetItem = findNoLivesPack();
		return dialog;
	}
	
	MainPackShopItem findNoLivesPack ()
	{
		foreach (MainPackShopItem item in _packItems) {
			if (item.Product == ItemID.NoLivesPack)
				return item;
		}
		
		return null;
	}
	
	public SpecialOffersDialog TryShowPatheticDialog (GameObject parent)
	{
		if (!IsUserPathetic())
			return null;

		int normalLevelsOpenned = 0;
		foreach (string levelName in InGameData.Instance.Progress.PlayerProgress.Progress.Keys) {
			string name = InGameData.Instance.Progress.PlayerProgress.Progress[levelName].LevelName;
			if (!name.Contains("gate"))
				normalLevelsOpenned++;
		}

		List<MainPackShopItem> validOffers = new List<MainPackShopItem>();
		foreach (MainPackShopItem item in _packItems) {
			// Both level bounds are inclusive.
			if (normalLevelsOpenned >= item.MinLevel && normalLevelsOpenned <= item.MaxLevel)
				validOffers.Add(item);
		}

		if (validOffers.Count == 0) {
			Debug.LogWarning("No valid offers found");
			return null;
		}

		_isDialogShown = true;
		SpecialOffersDialog dialog = NGUITools.AddChild(parent, _dialogPrefab).GetComponent<SpecialOffersDialog>();
		// The integer overload of Range excludes the maximum, so every index it returns is valid.
		dialog.TargetItem = validOffers[UnityEngine.Random.Range(0, validOffers.Count)];
		return dialog;
	}
	
	public int SecondsUntillPreviousSaleExpires {
		get {
			MainPackShopItem item = Instance.LastOpenedPack;
			if (item == null)
				return -1;

			int endTime = item.CountdownSeconds;
			// Example with 60 countdown and 30 extra seconds: at 100 elapsed it returns 90 - 40 =
			// 50, and at 200 elapsed 140 % 90 = 50, so it returns 40.
			int currTime = (int)(DateTime.Now - Instance.CountDownStartTime).TotalSeconds;
			if (currTime > item.CountdownSeconds) {
				currTime -= item.CountdownSeconds;
				endTime = item.CountdownSeconds + item.ExtraSeconds;
			}
			if (currTime > endTime)
				currTime = currTime % endTime;
			return endTime - currTime;
		}
	}
}

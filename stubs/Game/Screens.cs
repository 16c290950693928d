// Stand-in for the game's menus, gates, lives, quests and shop items, which this fragment lacks: the
// members the screens call only. What the screens ask of them is recorded, so a run shows it.
using System;
using System.Collections.Generic;
using FatalFightUniversalLib;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	public static MainMenuController Instance;

	public readonly List<string> Asked = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void HideDialog(bool showLeftBar = true, GameObject nextDialog = null, Action onHidden = null)
	{
		Asked.Add("HideDialog showLeftBar=" + showLeftBar);
	}
}

public class MainMenuCameraController : MonoBehaviour
{
	public static MainMenuCameraController Instance;

	public void OnLevelTouch(Vector3 position, bool animate)
	{
	}
}

public class PopupController
{
	public enum PopupType
	{
		None,
	}
}

public class LevelSelector : MonoBehaviour
{
	public string LevelName;
	public LevelSelector NextLevel;
}

public class Gate : MonoBehaviour
{
	public int KeysToOpen;
	public int StarsToOpen;
	public ProductType ProductType;
	public bool IsOpen;

	public LevelSelector LevelSelector
	{
		get { return GetComponent<LevelSelector>(); }
	}

	public void Open()
	{
		IsOpen = true;
	}

	/// <summary>Opens the gate when the player has the stars it asks for.</summary>
	public bool TryOpenWithStars()
	{
		if (PlayerProgressUtils.StarsCount < StarsToOpen)
			return false;
		Open();
		return true;
	}
}

public static class PlayerProgressUtils
{
	public static int StarsCount;
}

public class LiveController
{
	public static readonly LiveController Instance = new LiveController();

	public int Lives;
}

public enum ItemID
{
	StarterPack,
	NoLivesPack,
	ChampionPack,
}

public class ShopItem : ScriptableObject
{
	public string NameKey;
	public string SpriteName;
}

public class CustomizationShopItem : ShopItem
{
	public Sprite CharacterIconSprite;
}

public class MainShopItem : ShopItem
{
	public ItemID Product;
}

public class SkillProfile : ScriptableObject
{
	public string NameKey;
	public Sprite IconSprite;
}

public class SpecialOffersDialog : MonoBehaviour
{
	public MainPackShopItem TargetItem;
}

namespace QuestAndEvents
{
	public class QuestSystem
	{
		public static readonly QuestSystem Instance = new QuestSystem();

		public static bool FirstLogin = true;

		public int QuestLoads;

		public void TryLoadQuest()
		{
			QuestLoads++;
		}
	}
}

namespace FatalFight.GUI
{
	public class ControlsAction
	{
		public readonly int Button;
		public readonly string TextKey;

		public ControlsAction(int button, string textKey)
		{
			Button = button;
			TextKey = textKey;
		}
	}

	public static class ControlsHelpDisplay
	{
		public static ControlsAction[] ShownActions;

		public static void ShowActions(ControlsAction[] actions)
		{
			ShownActions = actions;
		}
	}
}

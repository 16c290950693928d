// Stand-in for the game's core, which this fragment lacks: the objects that Analytics and the screens
// read, with the members they read only.
using System;
using System.Collections.Generic;
using FatalFightUniversalLib;
using UnityEngine;

public class InGameData : MonoBehaviour
{
	public static InGameData Instance;

	/// <summary>What the game was asked to do: popups shown and the game rated.</summary>
	public static readonly List<string> Asked = new List<string>();

	public static bool IsRated;

	public bool ProgressLoaded = true;
	public ProgressHolder Progress = new ProgressHolder();
	public string CurrentLevelName;

	void Awake()
	{
		Instance = this;
	}

	public static void ShowPopupDialog(string textKey, Action onYes, Action onNo, PopupController.PopupType popupType, bool showCloseButton)
	{
		Asked.Add("ShowPopupDialog " + textKey);
	}

	/// <summary>Sends the player to the store page to rate the game.</summary>
	public static void RateGame()
	{
		Asked.Add("RateGame");
		IsRated = true;
	}

	public class ProgressHolder
	{
		public PlayerProgress PlayerProgress = new PlayerProgress();
	}
}

public class AbstractBuff : MonoBehaviour
{
	public static readonly List<AbstractBuff> AllBuffs = new List<AbstractBuff>();
}

public class Global : MonoBehaviour
{
	public static Global Instance;

	void Awake()
	{
		Instance = this;
	}

	public GameObject CurrentLevel;
}

public class EnemySpawner : MonoBehaviour
{
	public static EnemySpawner Instance;

	void Awake()
	{
		Instance = this;
	}

	public LevelScenario CurrentLevelScenario = new LevelScenario();
	public int SpawnedEnemiesCount;

	public class LevelScenario
	{
		public List<object> SpawnEvents = new List<object>();
	}
}

public class SkillsController : MonoBehaviour
{
	public static SkillsController Instance;

	void Awake()
	{
		Instance = this;
	}

	public List<Skill> CurrentSkills;

	public class Skill
	{
		public string SkillName;
	}
}

public enum VersionType
{
	SERVER_DEV,
	SERVER_PROD,
}

public static class BuildSettings
{
	public static readonly VersionProfileHolder AppVersionProfile = new VersionProfileHolder();

	public class VersionProfileHolder
	{
		public VersionProfile Profile = new VersionProfile();
	}

	public class VersionProfile
	{
		public VersionType ServerType = VersionType.SERVER_PROD;
	}
}

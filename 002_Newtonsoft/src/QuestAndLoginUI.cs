/*
 * Logs the quests screen on start, saves the first-login quest flag as false, loads the quest and
 * shows a back hint; Hide closes the dialog without the left bar.
 */
using UnityEngine;

public class QuestAndLoginUI : MonoBehaviour
{
	void Start()
	{
		Analytics.LogScreen("Quests");

		QuestAndEvents.QuestSystem.FirstLogin = false;
		EncryptedPlayerPrefs.SetObject("QuestFirstLogin", QuestAndEvents.QuestSystem.FirstLogin);

		QuestAndEvents.QuestSystem.Instance.TryLoadQuest ();
		FatalFight.GUI.ControlsHelpDisplay.ShowActions(new FatalFight.GUI.ControlsAction[] { new FatalFight.GUI.ControlsAction(12, "input_back") });
	}

	public void Hide()
	{
		MainMenuController.Instance.HideDialog (showLeftBar: false);
	}
}

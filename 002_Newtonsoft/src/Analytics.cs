/*
 * Reports gameplay telemetry and error diagnostics to Google Analytics through one component that
 * lives on the InGameData object. Awake makes the first instance the singleton and creates the
 * Google Analytics prefab plus the log hook; the static Log methods go through that instance and
 * only log an error when it is absent. HandleLog watches Unity's log stream and sends a context
 * snapshot with the first exception. Quitting the application stops the session and flushes
 * pending hits.
 */
using System.Linq;
using UnityEngine;
#pragma warning disable 618

public class Analytics : MonoBehaviour {
    #region Analytics

    public static Analytics Instance;
    private GoogleAnalyticsV4 _googleAnalytics;
    bool _anyExceptionsOccured = false;
    string _firstException = null;
    public void Awake() {
        // A second copy removes its whole GameObject, not just this component, and keeps the
        // existing singleton.
        if(Instance != null) {
            Debug.LogError("Analytics already exists");
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // The prefab and the log hook are set up only when no Google Analytics object exists yet;
        // it survives scene loads and runs as a dry run inside the editor.
        if(_googleAnalytics == null && GoogleAnalyticsV4.instance == null) {
            var googleAnalyticsPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/GAv4"));
            DontDestroyOnLoad(googleAnalyticsPrefab);
            _googleAnalytics = googleAnalyticsPrefab.GetComponent<GoogleAnalyticsV4>();
            _googleAnalytics.dryRun = Application.isEditor;
            _googleAnalytics.StartSession();
            Application.logMessageReceived += HandleLog;
        }
    }

    private void StopAnalytics() {
        if(Instance != null) {
            // Hits are dispatched after the session stops so the session end is also sent before
            // the component is destroyed.
            _googleAnalytics.StopSession();
            _googleAnalytics.DispatchHits();
            _googleAnalytics = null;
            Instance = null;
            Destroy(this);
        }
    }

    public static void CreateIfNotExists() {
        // Nothing is created before InGameData exists, because the component is attached to that
        // object.
        if(Instance == null && InGameData.Instance != null) {
            InGameData.Instance.gameObject.AddComponent<Analytics>();
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type) {
        if(_googleAnalytics != null && (type == LogType.Exception || type == LogType.Error)) {
            string exceptionMessage = logString + "\n" + stackTrace;
            // Errors of type Error are sent each time until a true Exception arrives; the flag is
            // set only for exceptions, so after the first one nothing more is reported.
            if(!_anyExceptionsOccured) {
                string buffs = "[ buffs: " + AbstractBuff.AllBuffs.Aggregate(string.Empty, (s, b) => s + " " + (b == null ? string.Empty : b.name)) + " ]";
                string level = Global.Instance == null || Global.Instance.CurrentLevel == null ? string.Empty : "[ level :" + Global.Instance.CurrentLevel.name + " ]";
                // Remaining enemies are scenario spawn events minus spawned enemies, for example
                // 10 events with 7 spawned gives 3.
                string enemiesRemaining = "[ enemies remaining: " + (EnemySpawner.Instance == null ? string.Empty : (EnemySpawner.Instance.CurrentLevelScenario.SpawnEvents.Count - EnemySpawner.Instance.SpawnedEnemiesCount).ToString()) + " ]";
                string skills = "[ skills: " + (SkillsController.Instance == null || SkillsController.Instance.CurrentSkills == null ? string.Empty : SkillsController.Instance.CurrentSkills.Aggregate(string.Empty, (str, skill) => str + " " + skill.SkillName)) + " ]";
                
                _googleAnalytics.LogScreen("Exception: " + buffs + " \n" + level + " \n" + skills + " \n" + enemiesRemaining);
                exceptionMessage = "### first exception ### " + exceptionMessage;
                _googleAnalytics.LogException(exceptionMessage, false);
                if(type == LogType.Exception) {
                    _firstException = logString + "\n" + stackTrace;
                    _anyExceptionsOccured = true;
                }
            }
        }
    }

    void OnGUI() {
        // The first exception text is drawn on screen only in debug builds or when the server
        // profile is not production.
        if(Debug.isDebugBuild || BuildSettings.AppVersionProfile.Profile.ServerType != VersionType.SERVER_PROD) {
            if(_firstException != null) {
                GUI.Label(new Rect(10, 10, 300, 500), _firstException);
            }
        }
    }

    private void OnApplicationQuit() {
        StopAnalytics();
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
        if(Instance == null) {
            Debug.LogError("Analytics not initialized");
            return;
        }
        Instance._googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    public static void LogItem(string transId, string name, string sku, string category, double price, long quantity, string currency) {
        if(Instance == null) {
            Debug.LogError("Analytics not initialized");
            return;
        }
        Debug.Log("Logging item. transId " + transId + ", name " + name + ", sku " + sku + ", category " + category + ", price " + price + ", quantity " + quantity + ", currency " + currency);
        Instance._googleAnalytics.LogItem(transId, name, sku, category, price, quantity, currency);
        // A transaction labelled "Purchase" is recorded with the same id, price and currency, and
        // zeros for its two other amounts.
        Instance._googleAnalytics.LogTransaction(transId, "Purchase", price, 0, 0, currency);
    }

    public static void LogScreen(string title) {
        if(Instance == null) {
            Debug.LogError("Analytics not initialized");
            return;
        }
        Instance._googleAnalytics.LogScreen(title);
    }

    public static void LogButton(string dialogName, string buttonName) {
        if(Instance == null) {
            Debug.LogError("Analytics not initialized");
            return;
        }

        // Empty names are replaced so the event label always reads as "dialog -> button" with
        // value 0.
        if(string.IsNullOrEmpty(dialogName)) dialogName = "Unknown dialog";
        if(string.IsNullOrEmpty(buttonName)) buttonName = "Unknown button";
        LogEvent("GUI interaction", "Button click", dialogName + " -> " + buttonName, 0);
    }
    #endregion
}

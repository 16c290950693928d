using System.Xml;
using System;

/// <summary>
/// Contract for one achievement. It reacts to gameplay events, saves its state as an XML node, and
/// syncs separately with the game server and the social platform. Each sync target has its own
/// flag.
/// </summary>
public interface IAchievementHandler
{
	/// <summary>
	/// Achievement ID
	/// </summary>
	int Id { get; }

	/// <summary>
	/// Gets or sets a value indicating whether this achievement has been reached.
	/// </summary>
	/// <value><c>true</c> if this instance is arrived; otherwise, <c>false</c>.</value>
	bool IsArrived { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether this instance is server synchronized.
	/// </summary>
	/// <value><c>true</c> if this instance is server synchronized; otherwise, <c>false</c>.</value>
	bool IsServerSynchronized { get; set; }

	/// <summary>
	/// Gets a value indicating whether this instance is social platform synchronized.
	/// </summary>
	/// <value><c>true</c> if this instance is social platform synchronized; otherwise, <c>false</c>.</value>
	bool IsSocialPlatformSynchronized { get; }

	/// <summary>
	/// Gets or sets a value indicating whether this instance is dirty.
	/// </summary>
	/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
	bool IsDirty { get; set; }

	/// <summary>
	/// Gets the name.
	/// </summary>
	/// <value>The name.</value>
	string Name { get; }

	/// <summary>
	/// Gets the server progress.
	/// </summary>
	/// <value>The server progress.</value>
	string ServerProgress { get; }

	/// <summary>
	/// Gets the name of the progress.
	/// </summary>
	/// <value>The name of the progress.</value>
	string ProgressName { get; }

	/// <summary>
	/// Gets a value indicating whether this instance has content.
	/// </summary>
	/// <value><c>true</c> if has content; otherwise, <c>false</c>.</value>
	bool HasContent { get; }

	/// <summary>
	/// Init the specified profile.
	/// </summary>
	/// <param name="profile">Profile.</param>
	void Init(AchievementProfileBase profile);

	/// <summary>
	/// Checks the arrive.
	/// </summary>
	void CheckArrive();

	/// <summary>
	/// Called when level complete.
	/// </summary>
	void OnLevelComplete();

	/// <summary>
	/// Creates the node.
	/// </summary>
	/// <returns>The node.</returns>
	/// <param name="document">Document.</param>
	XmlNode CreateNode(XmlDocument document);

	/// <summary>
	/// Reads the node.
	/// </summary>
	/// <param name="node">Node.</param>
	void ReadNode(XmlNode node);

	void OnCriticalDeath();
	void OnEnemyKilled(Unit killer, Unit victim, Projectile projectile);
	void OnInteractiveObjectDestoyed(IInteractiveObject interactiveObject);
	void OnLevelStarted();
	void OnSkillOppened();
	void OnTutorialComplete();
	void OnCharacterMissed();
	void OnCharacterKilled();
	void OnBreakLevelAndRestart();
	void OnBuffStarted(AbstractBuff buff);
	void OnBuffStopped(AbstractBuff buff);
	void OnInstantKill(Unit victim);

	/// <summary>
	/// Uploads the progress.
	/// </summary>
	/// <param name="result">Result.</param>
	void UploadProgress(Action<bool> result);

	/// <summary>
	/// Downloads the progress.
	/// </summary>
	/// <param name="result">Result.</param>
	void DownloadProgress(Action<bool> result);

	/// <summary>
	/// Merges the server progress.
	/// </summary>
	/// <param name="progress">Progress.</param>
	void MergeServerProgress(string progress);

	/// <summary>
	/// Synchronizes the with social platform.
	/// </summary>
	/// <param name="callback">Callback.</param>
	void SynchronizeWithSocialPlatform(Action<bool> callback);
}

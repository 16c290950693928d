using System.Collections;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderBoard : MonoBehaviour {

	public bool AuthResult;
	public string Name;
	public Texture Ava;
	public Texture2D Ava2;
	public bool TryAuth;
	public bool GetName;
	public bool GetAvatar;
	PlayGamesPlatform platform;

	void Start()
	{
		platform = PlayGamesPlatform.Instance;
		platform.localUser.Authenticate (AuthEnd);
	}

	void Update()
	{
		// Inspector-style request flags: each is handled once per frame in Update and then
		// cleared, so setting it again repeats the request.
		if(TryAuth)
		{
			platform.Authenticate(AuthEnd);
			TryAuth = false;
		}

		if (GetName) {
			GetName = false;
			Name = platform.GetUserDisplayName ();
		}

		if (GetAvatar) {
			StartCoroutine(LoadAvatar(platform.GetUserImageUrl ()));
			GetAvatar = false;
		}
	}

	/// <summary>
	/// Sets Ava once the download has finished, and then releases the request.
	/// </summary>
	IEnumerator LoadAvatar(string url)
	{
		using (WWW w = new WWW(url)) {
			yield return w;
			Ava = w.texture;
		}
	}

	/// <summary>
	/// Stores the result and user image of whichever authentication attempt finished last, from
	/// Start or a TryAuth request.
	/// </summary>
	void AuthEnd(bool result)
	{
		AuthResult = result;
		Ava2 = platform.localUser.image;
	}
}

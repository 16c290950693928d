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
		Ava2 = platform.localUser.image; 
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
			WWW w = new WWW(platform.GetUserImageUrl ());
			Ava = w.texture;
			GetAvatar = false;
		}
	}

	/// <summary>
	/// Stores whichever authentication attempt finished last, from Start or a TryAuth request.
	/// </summary>
	void AuthEnd(bool result)
	{
		AuthResult = result;
	}
}

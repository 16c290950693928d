// Stand-in for the Google Play Games sign-in plug-in: it records what it was asked and answers not
// signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly List<string> Asked = new List<string>();

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public BasicApi.PlayGamesLocalUser localUser { get; } = new BasicApi.PlayGamesLocalUser();

        public void Authenticate(Action<bool> callback)
        {
            localUser.Authenticate(callback);
        }

        public string GetUserDisplayName()
        {
            Asked.Add("GetUserDisplayName");
            return string.Empty;
        }

        public string GetUserImageUrl()
        {
            Asked.Add("GetUserImageUrl");
            return null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser
    {
        public Texture2D image { get { return null; } }

        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.Asked.Add("Authenticate");
            callback(false);
        }
    }
}

/*
 * A serializable holder for friend icon URLs and an amount of gold received.
 */
using System;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.GZip;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class FriendAwards
    {
        public string[] LastFriendIconsUrls;
        public int GoldReceived;
    }
}

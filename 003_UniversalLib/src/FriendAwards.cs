/*
 * Holds the icon URLs of recent friends and the gold received for them as plain serializable
 * fields.
 */
using System;

namespace UniversalLib
{
    /// <summary>
    /// Награды за друзей не привязаны к конкретному пользователю, сделаны так просто, для того что бы данные сериализовать.
    /// </summary>
    [Serializable]
    public class FriendAwards
    {
        public string[] LastFriendIconsUrls;
        public int GoldReceived;
    }
}

/*
 * The first login message. It carries a user name, a platform id and a nonce byte array.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class StartLoginMessage :AbstractMessage
    {
        public string UserName { get; set; }
        public string PlatformId { get; set; }
        public byte[] Nonce { get; set; }
    }
}

/*
 * Carries one string property, DavieySecretSha256Hex, deriving directly from AbstractMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class NegotiationResponseMessage : AbstractMessage
    {
        public string DavieySecretSha256Hex { get; set; }
    }
}

/*
 * Carries one string property, DaviePublicHex, the same field that NegotiationFinalOfferMessage
 * has.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class NegotiationOpenMessage : AbstractMessage
    {
        public string DaviePublicHex { get; set; }
    }
}

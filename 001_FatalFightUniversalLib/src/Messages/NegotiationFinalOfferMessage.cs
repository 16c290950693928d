/*
 * Carries one string property, DaviePublicHex, the same field that NegotiationOpenMessage has.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class NegotiationFinalOfferMessage : AbstractMessage
    {
        public string DaviePublicHex { get; set; }
    }
}

/*
 * Adds an iOS receipt as bytes and a sandbox flag to the fields inherited from
 * ModifyProgressRequest.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class IosPurchaseVerificationRequest : ModifyProgressRequest
    {
        public byte[] Receipt { get; set; }
        public bool Sandbox { get; set; }
    }
}

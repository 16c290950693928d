/*
 * Adds a subscription flag and two byte arrays, the original bytes and the signature bytes, to the
 * inherited ModifyProgressRequest fields.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class AndroidPurchaseVerificationRequest : ModifyProgressRequest
	{
		public bool Subscription { get; set; }
        public byte[] OriginalBytes { get; set; }
        public byte[] SignatureBytes { get; set; }
	}
}

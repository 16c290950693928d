/*
 * Adds a subscription flag and a signature string to the fields inherited from
 * ModifyProgressRequest.
 */
using System;

namespace FatalFightUniversalLib.Messages {
	[AmfMessage]
	[Serializable]
	public class AmazonPurchaseVerificationRequest : ModifyProgressRequest {
		public bool Subscription { get; set; }
        public string Signature { get; set; }
    }
}

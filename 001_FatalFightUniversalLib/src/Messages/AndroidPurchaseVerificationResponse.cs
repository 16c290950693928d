/*
 * A verification reply with signature, request data and error strings plus a Received flag. It
 * derives from AbstractMessage directly, not from the request type.
 */
using System;

namespace FatalFightUniversalLib.Messages {
	[AMF3Rename ("CSAndroidPurchaseVerificationResponse")]
	[AmfMessage]
	[Serializable]
	public class AndroidPurchaseVerificationResponse : AbstractMessage {
		public string Signature { get; set; }
		public string RequestData { get; set; }
        public string Error { get; set; }

        public bool Received { get; set; }
	}
}

/*
 * A verification reply with data and signature byte arrays, an error string and a Received flag.
 * It derives directly from AbstractMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages {
	[AMF3Rename ("CSIosPurchaseVerificationResponse")]
	[AmfMessage]
	[Serializable]
	public class IosPurchaseVerificationResponse : AbstractMessage {
        public byte[] Data { get; set; }
        public byte[] Sign { get; set; }
        public string Error { get; set; }
        public bool Received { get; set; }
	}
}

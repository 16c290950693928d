/*
 * The closing login message. It carries an identity key proof, a second login proof, and a nonce
 * given both as bytes and as a string.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class FinishLoginMessage : AbstractMessage
    {
        public IdentityKeyProof KeyProof { get; set; }
        public LoginProof SipHashProof { get; set; } //SipHash

		public byte[] Nonce {get;set;}
		public string NonceString {get;set;}
    }
}

/*
 * A message carrying a client certificate and a partner public key, both as strings.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class StartLoginResponseRequest :AbstractMessage
	{
		public string ClientCert { get; set; }
		public string PartnerPublicKey { get; set; }
	}
}

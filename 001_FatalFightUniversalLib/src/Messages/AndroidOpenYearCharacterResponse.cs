/*
 * Extends the matching request with a signature string, so it carries every request field plus
 * that signature.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class AndroidOpenYearCharacterResponse : AndroidOpenYearCharacterRequest
	{
		public string Signature { get; set; }

	}
}

/*
 * Adds an IsRegistered flag to every field of FacebookLoginMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
    [Serializable]
	public class FacebookLoginResponseMessage : FacebookLoginMessage
	{
		public bool IsRegistered { get; set; }
	}
}

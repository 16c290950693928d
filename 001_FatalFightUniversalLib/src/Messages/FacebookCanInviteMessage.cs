/*
 * A message carrying a single platform id string, deriving directly from AbstractMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class FacebookCanInviteMessage : AbstractMessage
	{
		public string PlatformId { get; set; }
	}
}

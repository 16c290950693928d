/*
 * A reply carrying only a CanInvite flag. It does not inherit the query's PlatformId.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
    [Serializable]
	public class FacebookCanInviteResponseMessage : AbstractMessage
	{
		public bool CanInvite { get; set; }
	}
}

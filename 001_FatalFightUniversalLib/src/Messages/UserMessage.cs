/*
 * The base user message, carrying a name and an avatar as raw bytes. BigUserMessage extends it.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
    public class UserMessage : AbstractMessage {
		public string UserName { get; set; }
		public byte[] Avatar { get; set; }
	}
}

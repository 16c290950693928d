/*
 * A message carrying a user name and an email, deriving from AbstractMessage directly.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class AuthorizeRequest : AbstractMessage
	{
		public string UserName { get; set; }
		public string Email { get; set; }
	}
}

/*
 * A message carrying a single user name string, deriving directly from AbstractMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class ChangeUserNameMessage : AbstractMessage{

		public string UserName{get;set;}
	}
}

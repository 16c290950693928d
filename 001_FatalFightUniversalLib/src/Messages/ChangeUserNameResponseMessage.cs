/*
 * Adds an Agree flag to ChangeUserNameMessage, so the reply keeps the user name field.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class ChangeUserNameResponseMessage : ChangeUserNameMessage{

		public bool Agree{get;set;}
	}
}

/*
 * A message with text, a WarningType and an integer Delay. The WarningType enum declared alongside
 * it has a single member.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class WarningMessage : AbstractMessage{

		public string Message{get;set;}
		public WarningType WarningType{get;set;}
		public int Delay{ get; set;}
	}

	public enum WarningType{
		GameWasNoUpdated
	}
}

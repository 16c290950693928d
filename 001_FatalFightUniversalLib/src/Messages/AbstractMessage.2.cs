using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class AbstractMessage
	{
	}
}

/*
 * Adds nothing to AndroidOpenYearCharacterRequest. Only its type and its AMF3Rename alias set it
 * apart.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AMF3Rename("CSRequestSetLevelRequest")]
	[AmfMessage]
	[Serializable]
	public class AndroidUnlockSetLevelRequest : AndroidOpenYearCharacterRequest
	{
	}
}

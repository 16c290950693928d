/*
 * Has the same fields as AndroidOpenYearCharacterResponse. Only its type and its AMF3Rename alias
 * set it apart.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	 [AMF3Rename("CSAndroidUnlockSetLevelResponse")]
	 [AmfMessage]
	 [Serializable]
	 public class AndroidUnlockSetLevelResponse : AndroidOpenYearCharacterResponse 
	 {
	 }
}

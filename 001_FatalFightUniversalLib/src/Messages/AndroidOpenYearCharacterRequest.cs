/*
 * A progress-changing request that adds a product id string and an integer GiveAwayId.
 * AndroidUnlockSetLevelRequest reuses it unchanged.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
	[AmfMessage]
	[Serializable]
	public class AndroidOpenYearCharacterRequest : ModifyProgressRequest
	{
		public string ProductId { get; set; }
		public int GiveAwayId { get; set; }
	}
}

/*
 * Adds a player id to PlayerProgressBase and round-trips it as XML. Loading runs OnDeserialized
 * after parsing, and saving runs OnSerializing first, so the mirror lists match the dictionary and
 * set.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public class PlayerProgress : PlayerProgressBase
	{
		public string PlayerId;

		public PlayerProgress()
		{
		}

		public PlayerProgress(string playerId):this()
		{
			PlayerId = playerId;
		}

		public static PlayerProgress DeserializeXml(string data)
		{
			var ret = Utils.DeserializeXml<PlayerProgress>(data);
			ret.OnDeserialized();
			return ret;
		}

		public string SerializeXml()
		{
			OnSerializing();
			return Utils.SerializeXml(this);
		}
	}
}

/*
 * One character's chosen skills, timestamped so FixSelectedSkills can keep only the newest record.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace UniversalLib
{
	[Serializable]
	public class SelectedSkill
	{
		public IngameCurrencyPurchase Character;
		public DateTime LastModificationTime;
		public List<string> SelectedSkills;
	}
}

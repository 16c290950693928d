/*
 * An object name with a string-keyed map of field values, plus a reference type that pairs a name
 * with a GUID.
 */
using System.Collections.Generic;

namespace UniversalLib
{
	public class PlatformSpecificData
	{
		public class ObjectReference
		{
			public string Name;
			public string GUID;
		}

		public string ObjectName;
		public Dictionary<string, object> FieldValues = new Dictionary<string, object>();
	}
}

/*
 * Enum with two values, BaseClass and SubClass, and no behavior of its own.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RenleRa.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass,
		SubClass
	}
}

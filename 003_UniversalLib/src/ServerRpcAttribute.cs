/*
 * Attribute with no members; only its presence carries meaning, under the default usage rules.
 */
using System;

namespace UniversalLib
{
	public class ServerRpcAttribute : Attribute
	{
	}
}

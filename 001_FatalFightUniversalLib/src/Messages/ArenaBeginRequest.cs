/*
 * A request with no fields of its own, told apart from ModifyProgressRequest only by its type.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class ArenaBeginRequest : ModifyProgressRequest
	{
	}
}

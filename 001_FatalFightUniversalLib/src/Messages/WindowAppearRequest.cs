/*
 * Adds a bool array, IsBoosterUsed, to the fields inherited from ModifyProgressRequest.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class WindowAppearRequest : ModifyProgressRequest
    {
        public bool[] IsBoosterUsed { get; set; }
    }
}

using System;

namespace FatalFightUniversalLib.Messages
{
    /// <summary>
    /// Base of the requests that change the player's progress on the server.
    /// </summary>
    [AmfMessage]
    [Serializable]
    public class ModifyProgressRequest : AbstractMessage
    {
    }
}

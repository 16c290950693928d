namespace FatalFightUniversalLib
{
    public static class NetworkHelper
    {
        /// <summary>
        /// Message type of a bulk of chat messages sent by the server.
        /// </summary>
        public const int ChatMessageBulk = 1;
    }
}

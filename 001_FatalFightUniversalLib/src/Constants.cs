/*
 * Shared constants: a message secret string and the chat messaging protocol version, 1.
 */
namespace FatalFightUniversalLib
{
    public static class Constants
    {
        public const string ConstMessageSecret = "CONST_MESSAGE_SECRET_PLACEHOLDER";

        public const int ChatMessagingProtocolVersion = 1;
    }
}

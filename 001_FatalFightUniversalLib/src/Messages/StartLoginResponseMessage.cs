/*
 * The reply to StartLoginMessage. It carries the user name and platform id again, and adds a user
 * id, a server certificate, a server nonce string with its signature, and a
 * RequestDiversificationKeys flag.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class StartLoginResponseMessage :AbstractMessage
    {
        public string UserName { get; set; }
        public string PlatformId { get; set; }

        public int UserId { get; set; }
        public string ServerCert { get; set; }
        public string ServerNonce { get; set; }
        public string ServerNonceSignature { get; set; }
        public bool RequestDiversificationKeys { get; set; }
    }
}

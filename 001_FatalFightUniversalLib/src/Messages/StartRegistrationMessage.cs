/*
 * The registration start message. It carries the user name, platform id, email, client certificate
 * and partner public key, all as strings.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class StartRegistrationMessage :AbstractMessage
    {
        public string UserName { get; set; }
        public string PlatformId { get; set; }

        public string Email { get; set; }
        public string ClientCert { get; set; }
        public string PartnerPublicKey { get; set; }
    }
}

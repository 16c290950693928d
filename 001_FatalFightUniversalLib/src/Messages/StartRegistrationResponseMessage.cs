/*
 * The registration reply. It carries the user name, platform id, server certificate and a nonce
 * byte array, plus five separate flags, one for each rejection reason: name taken, invalid name,
 * invalid email, invalid client certificate or invalid partner key.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class StartRegistrationResponseMessage :AbstractMessage
    {
        public string UserName { get; set; }
        public string PlatformId { get; set; }

        public string ServerCert { get; set; }
        public byte[] NonceByte { get; set; }

        public bool IsNameTaken { get; set; }
        public bool IsInvalidName { get; set; }
        public bool IsInvalidEmail { get; set; }
        public bool IsInvalidClientCert { get; set; }
        public bool IsInvalidPartnerKey { get; set; }
    }
}

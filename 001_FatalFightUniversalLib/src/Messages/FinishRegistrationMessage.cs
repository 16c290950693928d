/*
 * A message carrying only an identity key proof, deriving directly from AbstractMessage.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class FinishRegistrationMessage : AbstractMessage
    {
        public IdentityKeyProof KeyProof { get; set; }
    }
}

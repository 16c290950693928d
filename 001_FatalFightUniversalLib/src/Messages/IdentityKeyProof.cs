/*
 * Declares IdentityKeyProof, a serializable class with no members of its own.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [Serializable]
    public class IdentityKeyProof
    {
    }
}

using System;

namespace FatalFightUniversalLib.Messages
{
    /// <summary>
    /// Marks a class or struct as a message that goes over the AMF channel. It carries no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public class AmfMessageAttribute : Attribute
    {
    }
}

using System;

namespace FatalFightUniversalLib.Messages
{
    /// <summary>
    /// Name under which the message class is known on the AMF3 side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class AMF3RenameAttribute : Attribute
    {
        public string Name { get; private set; }

        public AMF3RenameAttribute(string name)
        {
            Name = name;
        }
    }
}

/*
 * A marker attribute with no members, usable once per class, struct or field, and inherited.
 */
using System;

namespace UniversalLib
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field,
        AllowMultiple = false, Inherited = true)]
    public class PlatformSpecificAttribute : Attribute
    {
    }
}

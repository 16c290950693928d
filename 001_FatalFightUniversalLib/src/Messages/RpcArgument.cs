/*
 * Wraps one RPC argument as a raw value plus the full name of its type, so it can be serialized
 * and later restored. The constructor flattens enums to int. The Arg property lazily resolves the
 * type name, turns the raw value back into an enum or converts it, and caches both the Type
 * (shared by all instances) and the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FatalFightUniversalLib.Messages
{
    /// <summary>
    /// Class for storing RPC calls arguments.
    /// </summary>
    [Serializable]
    public class RpcArgument
    {
        private static Dictionary<string, Type> _typeCache = new Dictionary<string, Type>();

        /// <summary>
        /// Value of the parameter.
        /// </summary>
        public object RawArg;

        /// <summary>
        /// Type of the argument.
        /// </summary>
        public string TypeName;

        private object _arg;

        public RpcArgument()
        {
        }

        public RpcArgument(object arg)
        {
            if (arg == null)
            {
                return;
            }
            var argType = arg.GetType();
            if (argType.IsEnum)
            {
                // Enums travel as their integer value, while TypeName still records the enum's own
                // full name.
                arg = (int) arg;
            }
            RawArg = arg;
            TypeName = argType.FullName;
        }

        public object Arg
        {
            get
            {
                // A null result is not cached, so GetArg runs again on each access while it stays
                // null.
                return _arg ?? (_arg = GetArg());
            }
        }

        private object GetArg()
        {
            if (TypeName == null || RawArg == null)
            {
                return null;
            }
            Type type;
            if (!_typeCache.TryGetValue(TypeName, out type))
            {
                // Type.GetType alone searches only the calling assembly and the core library, so
                // every loaded assembly is then searched by name.
                _typeCache[TypeName] = type = Type.GetType(TypeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(TypeName)).FirstOrDefault(t => t != null);
            }
            if (type.IsEnum)
            {
                RawArg = Enum.ToObject(type, RawArg);
            }
            return Convert.ChangeType(RawArg, type);
        }

        public override string ToString()
        {
            var argAsString = (Arg ?? "null").ToString().Replace('\n', ' ').Replace('\r', ' ');
            if (argAsString.Length > 30)
            {
                argAsString = argAsString.Substring(0, 30) + "...";
            }
            return string.Format("{{ {0} : {1} }}", argAsString, TypeName ?? "null");
        }

    }
}

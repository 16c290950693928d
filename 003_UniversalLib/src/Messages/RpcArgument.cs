/*
 * Describes remote calls: an RpcMessage carries the client's IDs, platform and time, plus the
 * outgoing calls and the returned responses. Every argument and result is wrapped in an
 * RpcArgument, which keeps the raw value next to its type's full name. After transport, the
 * receiver resolves that type and converts the raw value back to it. Each RpcCall gets a new GUID,
 * and an RpcResponse points back to it through CallID.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace UniversalLib.Messages
{
    [Serializable]
    public class RpcArgument
    {
        /// <summary>
        /// A static cache shared by all instances: each type name is resolved once and the result
        /// is reused, even when nothing was found.
        /// </summary>
        private static Dictionary<string, Type> _typeCache = new Dictionary<string, Type>();
        public object RawArg;
        public string TypeName;

        private object _arg;
        /// <summary>
        /// Converted lazily on first access and kept in _arg; a null result isn't cached, so GetArg
        /// runs again on each read.
        /// </summary>
        public object Arg { get { return _arg ?? (_arg = GetArg()); } }

        public RpcArgument()
        {
        }

        public RpcArgument(object arg)
        {
            if (arg == null)
                return;

            var type = arg.GetType();

            if (type.IsEnum && (arg is int || arg is long))
                arg = (int)arg;

            if (type.IsEnum && arg is string)
                arg = Enum.Parse(type, (string)arg);

            RawArg = arg;
            // FullName carries no assembly name, which is why GetArg falls back to searching the
            // loaded assemblies.
            TypeName = type.FullName;
        }

        private object GetArg()
        {
            // Returns null for an argument built from null or never filled in.
            if (TypeName == null || RawArg == null)
                return null;

            Type type;

            // Type.GetType is tried first, and if it finds nothing, the first loaded assembly that
            // defines the name is used.
            if (!_typeCache.TryGetValue(TypeName, out type))
                _typeCache[TypeName] = type = Type.GetType(TypeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(TypeName)).FirstOrDefault(t => t != null);

            // Rebuilds an enum from its underlying number, for example after serialization turned
            // it into an integer, and overwrites RawArg with the result.
            if (type.IsEnum)
                RawArg = Enum.ToObject(type, RawArg);

            // Converts between IConvertible types, so a long 5 with TypeName System.Int32 becomes
            // the int 5.
            return Convert.ChangeType(RawArg, type);
        }

        public override string ToString()
        {
            // Line breaks become spaces and anything past 30 characters is cut off with "...", so
            // each argument stays on one log line.
            var paramValue = (Arg ?? "null").ToString().Replace('\n', ' ').Replace('\r', ' ');

            if (paramValue.Length > 30)
            {
                paramValue = paramValue.Substring(0, 30) + "...";
            }

            return string.Format("{{ {0} : {1} }}", paramValue, TypeName ?? "null");
        }
    }

    [Serializable]
    public class RpcCall
    {
        public string ID;
        public string FunctionName;
        public RpcArgument[] Args;
        public string CallbackFunctionName;

        public RpcCall()
        {
        }

        public RpcCall(string funcName, string callbackFuncName,
            object[] args)
        {
            // Each call built with this constructor gets a fresh GUID; the parameterless one
            // leaves ID and Args null.
            ID = Guid.NewGuid().ToString();
            FunctionName = funcName;
            // A null args array gives an empty array, and a null element gives an RpcArgument with
            // no value and no type.
            Args = args == null ? new RpcArgument[0] : args.Select(a => new RpcArgument(a)).ToArray();
            CallbackFunctionName = callbackFuncName;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var arg in Args)
            {
                // A comma goes before every argument except the first.
                sb.Append(sb.Length == 0 ? arg.ToString() : ", " + arg);
            }

            return string.Format("{{ {0}({1}); ID {2} }}", FunctionName, sb, ID != null ? ID.Substring(0, 8) : "null");
        }
    }

    [Serializable]
    public class RpcMessage
    {
        /// <summary>
        /// The explicit numbers are what serialized data stores, and IngamePrices uses Android as
        /// its fallback platform.
        /// </summary>
        public enum Platform
        {
            Editor = 0,
            Android = 1,
            IOS = 2,
            Steam = 3,
            WindowsPhone = 4
        }

        [Serializable]
        public struct RpcResponse
        {
            public string CallID;
            public RpcArgument Result;

            public override string ToString()
            {
                return "{ Result: " + Result + " }";
            }
        }

        public const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        public string AppleId;
        public string GoogleId;
        public string DeviceId;
        public string FacebookId;
        public string BundleVersion;
        public Platform DevicePlatform;
        public string DeveloperKey;
        /// <summary>
        /// Текущее время у юзера, то что он переслал
        /// </summary>
        public DateTime CurrentTimeUtc;

        /// <summary>
        /// Локальное время на этом компе - посваиваетсяя после получения данных с сервера 
        /// </summary>
        public DateTime CurrentLocalTime;

        /// <summary>
        /// Created empty so a new message can be filled without null checks.
        /// </summary>
        public List<RpcCall> RpcCalls = new List<RpcCall>();
        public List<RpcResponse> RpcResponses = new List<RpcResponse>();
    }
}

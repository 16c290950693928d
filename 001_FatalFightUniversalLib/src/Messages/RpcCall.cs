/*
 * Describes one remote call: a fresh GUID string as ID, the target function name, its arguments
 * wrapped as RpcArgument, and an optional callback name. ToString renders a short log line built
 * from each argument's own ToString.
 */
using System;
using System.Linq;
using System.Text;

namespace FatalFightUniversalLib.Messages
{
    /// <summary>
    /// Class containing the data about RPC call
    /// </summary>
    [Serializable]
    public class RpcCall
    {
        /// <summary>
        /// ID of the call, a string representing guid.
        /// </summary>
        public string ID;
        /// <summary>
        /// Name of the function to which the call is made.
        /// </summary>
        public string FunctionName;
        /// <summary>
        /// Array of arguments passed to the function.
        /// </summary>
        public RpcArgument[] Args;
        /// <summary>
        /// When call with callback is made, the client invoking the call sets this field with
        /// callback's name.
        /// </summary>
        public string CallbackFunctionName;

        public RpcCall()
        {
        }

        public RpcCall(string funcName, string callbackFuncName, object[] args)
        {
            ID = Guid.NewGuid().ToString();
            FunctionName = funcName;
            // A null args array becomes an empty one, so ToString can loop over Args for calls
            // built here.
            Args = args == null ? new RpcArgument[0] : args.Select(a => new RpcArgument(a)).ToArray();
            CallbackFunctionName = callbackFuncName;
        }

        public override string ToString()
        {
            var args = new StringBuilder();
            foreach (var arg in Args)
            {
                args.Append(args.Length == 0 ? arg.ToString() : ", " + arg);
            }
            // Only the first 8 characters of the ID are shown, for example "{ Hit({ 5 :
            // System.Int32 }); ID abcdef12 }".
            return string.Format("{{ {0}({1}); ID {2} }}", FunctionName, args, ID == null ? "null" : ID.Substring(0,8));
        }
    }
}

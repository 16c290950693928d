/*
 * Dispatches remote procedure calls to static methods marked with ServerRpcAttribute.
 * AddStaticMethods registers each method under a key built from its name and normalized parameter
 * types. ExecuteMessage builds the same kind of key from each call's name and argument types,
 * looks up the method, assembles and converts the argument array, then invokes the method and
 * times it. Results go back into the same RpcMessage as responses and the calls list is emptied,
 * so methods must be registered before any message is executed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using FatalFightUniversalLib.Messages;
using UniversalLib;

namespace FatalFightUniversalLib {
    public class RpcProcessor {
        Dictionary<MethodKey, MethodInfo> _methods = new Dictionary<MethodKey, MethodInfo>();

        public void AddStaticMethods(Type type) {
            // Dictionary.Add throws if two marked methods produce keys that compare equal, that
            // is, the same name and compatible types after normalization.
            foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(mi => mi.GetCustomAttributes(typeof(ServerRpcAttribute), true).Length > 0)) {
                _methods.Add(new MethodKey(method.Name, method.GetParameters().Select(p => p.ParameterType).ToArray()), method);
            }
        }

        /// <summary>
        /// One record per executed call, returned to the caller with the call, its duration and its
        /// result.
        /// </summary>
        public struct RpcLog {
            public RpcMessage.RpcCall Call;
            public TimeSpan ExecutionTime;
            public Object Result;
        }

        public List<RpcLog> ExecuteMessage(RpcMessage message, params object[] aditionalArgs) {
            var result = new List<RpcLog>();
            var responses = new List<RpcMessage.RpcResponse>();
            foreach (var call in message.RpcCalls) {
                // Argument types come from the runtime values. A null argument gives a null type,
                // which matches any parameter type.
                var methodKey = new MethodKey(call.FunctionName, call.Args?.ToArray() ?? new object[0], aditionalArgs);
                // An unknown call is logged along with every registered key of the same name, then
                // skipped. It gets no response entry.
                if (!_methods.ContainsKey(methodKey)) {
                    var requested = methodKey.ToString();
                    var bestFit = _methods.Where(kv => kv.Key.Name == methodKey.Name).Aggregate("", (sm, kv) => $"{sm}\n    {kv.Key}");
                    Console.WriteLine($"!_methods.ContainsKey({call.FunctionName});\n  requested:\n    {requested};\n  best fit: {bestFit}");
                    continue;
                }
                var method = _methods[methodKey];

                // Extra arguments come first, then the call's own arguments, matching the order in
                // which MethodKey lists types.
                var args = aditionalArgs.Concat(call.Args ?? (IEnumerable<object>)new object[0]).ToArray();
                var firstParameter = method.GetParameters().FirstOrDefault();
                // The message itself is passed first when the method's first parameter is the
                // message's exact type or any AbstractMessage subclass. Such parameters are left
                // out of the key, so this is the only place they are supplied.
                if (firstParameter != null && (firstParameter.ParameterType == message.GetType() || firstParameter.ParameterType.IsSubclassOf(typeof(AbstractMessage)))) {
                    args = (new object[] { message }).Concat(args).ToArray();
                }
                var pars = method.GetParameters();
                // The exception ends the loop before responses are written back, so calls already
                // run in this message get no responses.
                if (args.Length != pars.Length) {
                    throw new TargetParameterCountException($"Wrong parameter count for func {call.FunctionName}. Expected {pars.Length}, now {args.Length}.");
                }
                for (var i = 0; i < args.Length; ++i) {
                    var t = pars[i].ParameterType;
                    var iv = args[i];
                    // Enum parameters arrive as numbers. Enum.ToObject turns, for example, 2L into
                    // the enum member whose value is 2.
                    if (t.IsEnum && iv != null){
                        iv = Enum.ToObject(t, iv);
                    }
                    // Converts values back to the declared types, for example the long 5 into the
                    // int 5 that an int parameter expects. Nulls pass through unchanged.
                    iv = iv == null ? null : Convert.ChangeType(iv, t);
                    args[i] = iv;
                }
                // Timing covers only the invocation, not the lookup or the conversion.
                var stopwatch = Stopwatch.StartNew();
                // The target is null because only static methods are registered. An exception
                // thrown by the method surfaces wrapped in TargetInvocationException.
                var methodResult = method.Invoke(null, args);
                stopwatch.Stop();
                result.Add(new RpcLog { Call = call, ExecutionTime = stopwatch.Elapsed, Result = methodResult });
                responses.Add(new RpcMessage.RpcResponse(call.CallId, methodResult));
            }
            // Replacing the responses and clearing the calls lets the caller send the same message
            // object back. Running it again executes nothing.
            message.RpcResponses = responses;
            message.RpcCalls.Clear();
            return result;
        }

        /// <summary>
        /// A lookup key that matches by name exactly and by parameter types loosely.
        /// </summary>
        struct MethodKey : IEquatable<MethodKey> {
            public readonly string Name;
            public readonly Type[] Args;

            public MethodKey(string name, Type[] args) {
                Name = name;
                // Both registration and lookup drop AbstractMessage-derived types and then the
                // first remaining type, so that position never takes part in matching. Example: a
                // method (SomeMessage m, object ctx, int n) keys as (long). A call with one extra
                // argument ctx and call arguments (5L) gives the types (ctx type, long), which
                // also reduces to (long).
                Args = args
                    .Where(t => t == null || !t.IsSubclassOf(typeof(AbstractMessage)))
                    .Skip(1)
                    .Select(a => a == null ? a : FixType(a))
                    .ToArray();
            }

            public MethodKey(string name, object[] args, object[] aditionalArgs) : this(name, aditionalArgs
                .Concat(args)
                .Select(a => a?.GetType())
                .ToArray()) {
            }

            /// <summary>
            /// Makes registered and incoming types compare equal after widening: int and any enum
            /// become long, and double becomes float. Other types, such as short or byte, stay as
            /// they are.
            /// </summary>
            static Type FixType(Type t) {
                if (t.IsEnum) {
                    t = typeof(long);
                }
                if (t == typeof(int)) {
                    t = typeof(long);
                }
                if (t == typeof(double)) {
                    t = typeof(float);
                }
                return t;
            }

            public bool Equals(MethodKey other) {
                return string.Equals(Name, other.Name) && TypesCompatible(Args, other.Args);
            }

            public override bool Equals(object obj) {
                if (ReferenceEquals(null, obj)) {
                    return false;
                }
                return obj is MethodKey && Equals((MethodKey)obj);
            }

            public override int GetHashCode() {
                // Hashes the name only, because TypesCompatible treats null as a wildcard and two
                // equal keys can hold different type arrays. All overloads of one name share a
                // bucket and are told apart by Equals.
                return ((Name != null ? Name.GetHashCode() : 0) * 397);
            }

            static bool TypesCompatible(Type[] a, Type[] b) {
                if (a == null && b == null) {
                    return true;
                }
                // The null test short-circuits, so Length is read only when both arrays exist.
                // Arrays of different lengths never match.
                if ((a == null != (b == null)) || (a.Length != b.Length)) {
                    return false;
                }
                for (var i = 0; i < a.Length; i++) {
                    // A null on either side matches anything. Two known types must be identical.
                    if (a[i] != null && b[i] != null && a[i] != b[i]) {
                        return false;
                    }
                }
                return true;
            }

            public override string ToString() {
                // Builds the text used in the not-found log. For example, the name Hit with types
                // long and null prints "Hit (Int64 null)".
                var args = Args.Aggregate("", (s, t) => s + " " + (t == null ? "null" : t.Name)).Trim();
                return $"{Name} ({args})";
            }
        }
    }
}

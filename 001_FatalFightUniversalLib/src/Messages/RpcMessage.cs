/*
 * RPC envelope built on AbstractMessage's identity fields. It holds a batch of calls, each with a
 * function name, an argument array and a CallId. It also holds a batch of responses, each tied
 * back to its call by the same CallId.
 */
using System;
using System.Collections.Generic;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class RpcMessage : AbstractMessage
    {
        [AmfMessage]
        [Serializable]
        public struct RpcCall
        {
            public string FunctionName;
            public object[] Args;
            public long CallId;

            /// <summary>
            /// Stores the args array itself; the elements are not copied.
            /// </summary>
            public RpcCall(string func, long callId, params object[] args)
            {
                FunctionName = func;
                Args = args;
                CallId = callId;
            }
        }

        [AmfMessage]
        [Serializable]
        public struct RpcResponse
        {
            public long CallId;
            public object Result;

            public RpcResponse(long callId, object result)
            {
                CallId = callId;
                Result = result;
            }
        }

        //call
        public List<RpcCall> RpcCalls = new List<RpcCall>();
        //responce
        public List<RpcResponse> RpcResponses = new List<RpcResponse>();

        /// <summary>
        /// Because args is params, AddCall("f", 7) stores an empty array. AddCall("f", 7, null)
        /// passes null as the array itself, so Args ends up null.
        /// </summary>
        public void AddCall(string func, long callId, params object[] args)
        {
            RpcCalls.Add(new RpcCall(func, callId, args));
        }
    }
}

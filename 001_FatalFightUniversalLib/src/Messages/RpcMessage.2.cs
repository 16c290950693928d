using System;
using System.Collections.Generic;

namespace FatalFightUniversalLib.Messages {
    [AmfMessage]
    [Serializable]
    public class RpcMessage : AbstractMessage {
        //call
        public List<RpcCall> RpcCalls { get; set; }
        //responce
        public List<RpcResponse> RpcResponses { get; set; }

        [AmfMessage]
        [Serializable]
        public class RpcResponse {
            public uint CallId { get; set; }
            public dynamic Response { get; set; }

            public RpcResponse(uint callId, dynamic response) {
                CallId = callId;
                Response = response;
            }

            public RpcResponse()
            {
            }

        }

        [AmfMessage]
        [Serializable]
        public class RpcCall {
            public uint CallId { get; set; }
            public string FunctionName { get; set; }
            public List<object> Args { get; set; }
        }
    }
}

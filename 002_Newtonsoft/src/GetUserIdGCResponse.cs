/*
 * Maps a reply to an internal user id. SetResponse clears UserId, then accepts only an int first
 * element from XmlRpcHandler.ParseResponse. GetDebugInfo pairs the request's GameCenterUserId with
 * the resulting UserId.
 */
using System;
using System.Collections.Generic;

public class GetUserIdGCResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.GetUserIdGC; }
	}

	public string Error { 
		get;
		private set; 
	}

    #endregion

    #region public methods

    public int UserId
    {
        get;
        private set;
    }

    public void SetResponse(string response)
    {
        // Resetting first means every failure path leaves UserId at 0, so a reused instance never
        // reports an earlier id.
        UserId = 0;
        List<object> list = XmlRpcHandler.ParseResponse(response);
        if (list == null || list.Count < 1)
        {
            Error = "Cannot recognize response";

            return;
        }
        if (!(list[0] is int))
        {
            Error = "User not found";

            return;
        }
        int userId = (int)list[0];
        // Zero counts as no match: a reply of [0] sets Error and keeps UserId at 0, while [42]
        // sets UserId to 42 and leaves Error untouched.
        if (userId == 0)
        {
            Error = "User not found";
        }
        else
        {
            UserId = userId;
        }
    }

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as GetUserIdGCRequest;
		info = String.Format("GameCenterUserId={0}, UserId={1}", request.GameCenterUserId, UserId);
	}

    #endregion
}

/*
 * Checks the reply to linking a user id with a social network id. SetResponse derives Error from
 * the first parsed element, and GetDebugInfo echoes both ids from the SetUserIdGPRequest.
 */
using System;
using System.Collections.Generic;

public class SetUserIdGPResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SetUserIdGP; }
	}

	public string Error
    {
		get;
		private set;
	}

    #endregion

    #region public methods

    public void SetResponse(string response)
    {
        List<object> list = XmlRpcHandler.ParseResponse(response);
        if (list == null || list.Count < 1)
        {
            Error = "Cannot recognize response";

            return;
        }
        // Requires a bool first element, or the cast throws. True sets Error to an empty string,
        // so success shows as empty rather than null.
        Error = (bool)list[0] ? string.Empty : "User not found";
    }

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as SetUserIdGPRequest;
		info = String.Format("User [id: {0}], [GPId: {1}", request.UserId, request.SocialNetworkId);
	}

    #endregion
}

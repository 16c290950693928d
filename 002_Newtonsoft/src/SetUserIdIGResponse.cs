/*
 * Checks the reply to linking a user id with a social network id and applies the link locally.
 * SetResponse derives Error from the first parsed element. Execute copies the request's
 * SocialNetworkId onto the internal controller's CurrentPlayer.
 */
using System;
using System.Collections.Generic;

public class SetUserIdIGResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SetUserIdIG; }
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
        // Requires a bool first element, or the cast throws. True sets Error to an empty string.
        Error = (bool)list[0] ? string.Empty : "User not found";
	}

    public void Execute(IXmlRpcRequest parentRequest)
    {
        var request = parentRequest as SetUserIdIGRequest;
        // The id comes from the request, not the reply, and this line does not consult Error.
        SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.SocialNetworkId = request.SocialNetworkId;
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as SetUserIdIGRequest;
		info = String.Format("UserId={0}, NetowrkId={1}", request.UserId, request.SocialNetworkId);
	}

    #endregion
}

/*
 * Checks the acknowledgement of a skills update. SetResponse sets "User not found" when the first
 * parsed element is false, and GetDebugInfo shows only the request's user id.
 */
using System;
using System.Collections.Generic;

public class SetSkillsResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SetSkills; }
	}

	public string Error
    {
		get;
		private set;
	}

    #endregion

    #region public methods

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void SetResponse(string response)
    {
        List<object> list = XmlRpcHandler.ParseResponse(response);
        if (list == null || list.Count < 1)
        {
            Error = "Cannot recognize response";

            return;
        }
		// The element is cast without an is-bool test, so a non-bool value throws. True leaves
		// Error unassigned.
		if (!(bool)list[0])
        {
			Error = "User not found";
		}
	}

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as SetSkillsRequest;
		info = String.Format("UserId={0}", request.UserId);
	}

    #endregion
}

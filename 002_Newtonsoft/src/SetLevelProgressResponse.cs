/*
 * Handles the reply to a level score update. SetResponse only checks that the parsed reply has at
 * least one element and never inspects its value, so any non-empty reply counts as success.
 * GetDebugInfo echoes the request's user, level and score.
 */
using System;
using System.Collections.Generic;

public class SetLevelProgressResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SetLevelProgress; }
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
        // A null or empty result is the only outcome that changes any state here.
        if (list == null || list.Count < 1)
        {
            Error = "Cannot recognize response";

            return;
        }
	}

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as SetLevelProgressRequest;
		info = String.Format("UserId={0}, LevelId={1}, LevelScore={2}",
								request.UserId, request.LevelId, request.LevelScore);
	}

    #endregion
}

/*
 * Checks the acknowledgement of an achievement update. SetResponse requires a bool first element
 * and maps false to "User not found". GetDebugInfo echoes the request's user, achievement, arrival
 * flag and progress.
 */
using System;
using System.Collections.Generic;

public class SetAchievementResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SetAchievement; }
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
        if (list == null || list.Count < 1 || !(list[0] is bool))
        {
            Error = "Cannot recognize response";

            return;
        }
		// Only false sets Error. True leaves Error as it was, which is null on a fresh instance.
		if (!(bool)list[0])
        {
			Error = "User not found";
		}
	}

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
		var request = parentRequest as SetAchievementRequest;
		info = String.Format("UserId={0}, AchievementId={1}, IsArrived={2}, Progress={3}",
							 	request.UserId, request.AchievementId, request.IsArrived, request.Progress);
	}

    #endregion
}

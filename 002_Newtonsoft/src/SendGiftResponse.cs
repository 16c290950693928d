/*
 * Reads whether a single gift send succeeded and exposes the outcome only through Error. Execute
 * and GetDebugInfo produce nothing.
 */
using System;
using System.Collections.Generic;

public class SendGiftResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SendGift; }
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
        // The is-bool test guards the cast below, so a wrong type sets this message instead of
        // throwing. A true reply leaves Error unassigned.
        if (list == null || list.Count < 1 || !(list[0] is bool))
        {
            Error = "Cannot recognize response";

            return;
        }
		if (!(bool)list[0])
        {
			Error = "Cannot send gift";
		}
	}

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
        info = string.Empty;
    }

    #endregion
}

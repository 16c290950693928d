/*
 * Reports whether a migration between two user ids succeeded. SetResponse turns the first parsed
 * element into Error, and GetDebugInfo shows the request's FromId and ToId.
 */
using System;
using System.Collections.Generic;

public class MigrationResponse : IXmlRpcResponse
{
    #region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.Migration; }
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
        // The first element must be a bool, or the cast throws. True stores an empty string rather
        // than leaving Error null.
        Error = (bool)list[0] ? string.Empty : "Can't find users";
    }

    public void Execute(IXmlRpcRequest parentRequest)
    {

    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
        MigrationRequest request = parentRequest as MigrationRequest;
        info = String.Format("FromId={0}, ToId={1}", request.FromId, request.ToId);
    }

    #endregion
}

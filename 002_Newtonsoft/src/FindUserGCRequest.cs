/// <summary>
/// Builds the FindUserGC XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class FindUserGCRequest : IXmlRpcRequest
{
    public int UserId;

    public FindUserGCRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.FindUserGC; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("FindUserGC", UserId); }
    }
}

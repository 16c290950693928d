/// <summary>
/// Builds the FindUserFB XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class FindUserFBRequest : IXmlRpcRequest
{
    public int UserId;

    public FindUserFBRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.FindUserFB; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("FindUserFB", UserId); }
    }
}

/// <summary>
/// Builds the FindUserIG XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class FindUserIGRequest : IXmlRpcRequest
{
    public int UserId;

    public FindUserIGRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.FindUserIG; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("FindUserIG", UserId); }
    }
}

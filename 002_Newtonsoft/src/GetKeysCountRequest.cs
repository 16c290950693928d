/// <summary>
/// Builds the GetKeysCount XML-RPC call for UserId, recomputed on each read, tagged with its
/// request type.
/// </summary>
public class GetKeysCountRequest : IXmlRpcRequest
{
    public int UserId;

    public GetKeysCountRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetKeysCount; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetKeysCount", UserId); }
    }
}

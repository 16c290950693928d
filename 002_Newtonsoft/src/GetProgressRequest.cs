/// <summary>
/// Builds the GetProgress XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class GetProgressRequest : IXmlRpcRequest
{
    public int UserId;

    public GetProgressRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetProgress; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetProgress", UserId); }
    }
}

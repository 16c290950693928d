/// <summary>
/// Builds the GetLivesCount XML-RPC call for UserId, recomputed on each read, tagged with its
/// request type.
/// </summary>
public class GetLivesCountRequest : IXmlRpcRequest
{
    public int UserId;

    public GetLivesCountRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetLivesCount; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetLivesCount", UserId); }
    }
}

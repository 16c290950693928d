/// <summary>
/// Builds the GetLastSentGifts XML-RPC call for UserId, recomputed on each read, tagged with its
/// request type.
/// </summary>
public class GetLastSentGiftsRequest : IXmlRpcRequest
{
    public int UserId;

    public GetLastSentGiftsRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetLastSentGifts; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetLastSentGifts", UserId); }
    }
}

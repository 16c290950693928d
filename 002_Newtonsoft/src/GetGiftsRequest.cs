/// <summary>
/// Builds the GetGifts XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class GetGiftsRequest : IXmlRpcRequest
{
    public int UserId;

    public GetGiftsRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetGifts; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetGifts", UserId); }
    }
}

/// <summary>
/// Builds the GetLastSendedGiftTime XML-RPC call with arguments in the order SenderId, ReceiverId,
/// GiftType; XmlRequest is recomputed on each read, so set all three first.
/// </summary>
public class GetLastSendedGiftTimeRequest : IXmlRpcRequest
{
    public int SenderId;
    public int ReceiverId;
    public int GiftType;

    public GetLastSendedGiftTimeRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetLastSendedGiftTime; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetLastSendedGiftTime", SenderId, ReceiverId, GiftType); }
    }
}

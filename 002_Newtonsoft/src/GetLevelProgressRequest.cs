/// <summary>
/// Builds the GetLevelProgress XML-RPC call; UserId is passed before LevelId, the reverse of the
/// field order.
/// </summary>
public class GetLevelProgressRequest : IXmlRpcRequest
{
    public int LevelId;
    public int UserId;

    public GetLevelProgressRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetLevelProgress; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetLevelProgress", UserId, LevelId); }
    }
}

/// <summary>
/// Builds the GetAchievement XML-RPC call with UserId then AchievementId as arguments, recomputed
/// on each read of XmlRequest.
/// </summary>
public class GetAchievementRequest : IXmlRpcRequest
{
    public int UserId;
    public int AchievementId;

    public GetAchievementRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetAchievement; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("GetAchievement", UserId, AchievementId); }
    }
}

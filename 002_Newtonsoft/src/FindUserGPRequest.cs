/// <summary>
/// Builds the FindUserGP XML-RPC call for UserId, recomputed on each read, tagged with its request
/// type.
/// </summary>
public class FindUserGPRequest : IXmlRpcRequest
{
    public int UserId;

    public FindUserGPRequest()
    {
    }

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.FindUserGP; }
    }

    public string XmlRequest
    {
        get { return XmlRpcHandler.GenerateMethod("FindUserGP", UserId); }
    }
}

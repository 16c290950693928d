using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Sends an XML-RPC request to the game server and hands the parsed response to the callback.
/// </summary>
public static class XmlRpcWWWWrapper
{
	static readonly HttpClient Client = new HttpClient();

	/// <summary>
	/// Posts the request's XML to XmlRpcHandler.ServerHost. The callback always gets the request
	/// and a fresh response of its type; a transport failure is put into ErrorMessage instead of
	/// filling the response.
	/// </summary>
	public static void SendRequest(IXmlRpcRequest request, Action<RequestResponseInfo> callback)
	{
		var response = XmlRpcHandler.CreateResponse(request.RequestType);
		var info = new RequestResponseInfo(request, response);
		try
		{
			var content = new StringContent(request.XmlRequest, Encoding.UTF8, "text/xml");
			using (var reply = Client.Send(new HttpRequestMessage(HttpMethod.Post, XmlRpcHandler.ServerHost) { Content = content }))
			{
				reply.EnsureSuccessStatusCode();
				response.SetResponse(reply.Content.ReadAsStringAsync().Result);
			}
		}
		catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
		{
			info.ErrorMessage = e.Message;
		}
		callback(info);
	}
}

using System;

/// <summary>
/// Interface for all xml responses from the server.
/// </summary>
public interface IXmlRpcResponse
{
	/// <summary>
	/// Type of request.
	/// </summary>
	XmlRpcHandler.RequestType RequestType { get; }

	/// <summary>
	/// Error.
	/// </summary>
	string Error { get; }

	/// <summary>
	/// Parses the xml response string.
	/// </summary>
	/// <param name="response">Response to parse.</param>
	void SetResponse(string response);

	/// <summary>
	/// Executes the response.
	/// </summary>
	void Execute(IXmlRpcRequest parentRequest);

	/// <summary>
	/// Gets the debug info.
	/// </summary>
	/// <param name="parentRequest">Parent request.</param>
	/// <param name="info">Info.</param>
	void GetDebugInfo(IXmlRpcRequest parentRequest, out string info);
}

using System;

/// <summary>
/// Interface for xml requests.
/// </summary>
public interface IXmlRpcRequest
{
	/// <summary>
	/// Type of request.
	/// </summary>
	XmlRpcHandler.RequestType RequestType { get; }

	/// <summary>
	/// Xml string of request.
	/// </summary>
	string XmlRequest { get; }
}

/*
 * Builds XML-RPC method calls and reads XML-RPC replies for game server traffic. GenerateMethod
 * wraps GenerateMethodDocument, which adds one param per argument through GenerateMethodAttribute.
 * That method recurses into collections and uses GetXmlRpcTypeName and GetXmlRpcValue to choose
 * each scalar's type element and text. ParseResponse walks the methodResponse, params and param
 * elements and passes each value to ParseValueNode, which dispatches on the type element to the
 * Parse helpers and recurses through ParseArray, ParseStruct and ParseMember. Sending is forwarded
 * to XmlRpcWWWWrapper, and CreateResponse maps a RequestType to the response object for its reply;
 * no state is kept between calls.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds XML-RPC request strings and turns replies into plain objects: int, float, string, bool,
/// DateTime, List&lt;object&gt; for arrays and Dictionary&lt;string, object&gt; for structs.
/// </summary>
public static class XmlRpcHandler
{
	/// <summary>
	/// Members take implicit consecutive values starting at zero, so inserting one renumbers every
	/// member after it. Each member also needs a matching case in CreateResponse, or that method
	/// returns null for it.
	/// </summary>
	public enum RequestType
	{
		// User management
		GetUserIdIG,
		GetUserIdFB,
		GetUserIdGP,
		GetUserIdGC,
		SetUserIdIG,
		SetUserIdFB,
		SetUserIdGP,
		SetUserIdGC,
		Migration,
		// Progress
		GetProgress,
		SetProgress,
		SetLevelProgress,
		GetLevelProgress,
		FindUserIG,
		FindUserFB,
		FindUserGP,
		FindUserGC,
		SetSkills,
		GetSkills,
		SetAchievement,
		GetAchievement,
        GetGifts,
        SendGift,
        GetLastSendedGiftTime,
        UseLive,
        UseKeys,
        GetKeysCount,
        GetLivesCount,
        SetWarnedGifts,
        GetRangeLevelsProgress,
        GetLastSentGifts,
        SendGifts,
	}
	
	/// <summary>
	/// Read from an environment variable on every access; when the variable is unset, the fixed
	/// default address is used instead.
	/// </summary>
	public static string ServerHost
	{
		get { return Environment.GetEnvironmentVariable("FATALFIGHT_SERVER_HOST") ?? "http://game-server.example/"; }
	}


	#region Xml methods
	/// <summary>
	/// Generates xml string that contains method name and specified attributes.
	/// </summary>
	/// <param name="methodName">Name of method to call.</param>
	/// <param name="attributes">Attributes of method.</param>
	/// <returns>Xml string of the method.</returns>
	public static string GenerateMethod(string methodName, params object[] attributes)
	{
		// Any argument that can't be encoded makes the document null, and the caller then gets an
		// empty string rather than partial XML. For example, GenerateMethod("GetProgress", 5)
		// yields a methodCall whose methodName is server.GetProgress and whose single param holds
		// a value element wrapping an i4 element with text 5.
		XmlDocument document = XmlRpcHandler.GenerateMethodDocument(methodName, attributes);
		if (document == null)
			return string.Empty;
		
		StringBuilder builder = new StringBuilder();
		
		// The using block disposes the writer, which flushes everything into the builder; reading
		// the builder before then could give incomplete text.
		using(XmlWriter writer = XmlWriter.Create(builder))
		{
			document.Save(writer);
		}
		return builder.ToString();
	}
	
	/// <summary>
	/// Generates XmlDocument that contains method name and specified attributes.
	/// </summary>
	/// <param name="methodName">Name of method to call.</param>
	/// <param name="attributes">Attributes of method.</param>
	/// <returns>XmlDocument of the method.</returns>
	public static XmlDocument GenerateMethodDocument(string methodName, params object[] attributes)
	{
		XmlDocument document = new XmlDocument();
		
		XmlElement methodCall = document.CreateElement("methodCall");
		document.AppendChild(methodCall);
		
		XmlElement nameElement = document.CreateElement("methodName");
		// The server. prefix is added here, so callers pass only the bare method name.
		nameElement.InnerText = "server."+methodName;
		methodCall.AppendChild(nameElement);
		
		XmlElement parameters = document.CreateElement("params");
		methodCall.AppendChild(parameters);
		
		// Each argument becomes its own param element, in call order. One failure returns null
		// even though earlier params were already appended, because the whole document is
		// discarded.
		foreach(object attr in attributes)
		{
			XmlElement parameter = document.CreateElement("param");
			parameters.AppendChild(parameter);
			
			if(!GenerateMethodAttribute(document, parameter, attr))
				return null;
		}
		
		return document;
	}
	
	/// <summary>
	/// Generates XmlElement object for the attribute.
	/// </summary>
	/// <param name="parentElement">Parent XmlElement object.</param>
	/// <param name="attribute">Attribute</param>
	/// <returns>XmlElement object of the attribute.</returns>
	public static bool GenerateMethodAttribute(XmlDocument document, XmlElement parentElement, object attribute)
	{
		// This test relies on interface covariance, so List<object> or string[] match. A List<int>
		// or a Dictionary does not match, because its element type is a value type; it falls
		// through to the scalar path and fails there. A string is not caught here either, since it
		// enumerates chars.
		IEnumerable<object> collection = attribute as IEnumerable<object>;
		if(collection != null)
		{
			XmlElement valueElement = document.CreateElement("value");
			parentElement.AppendChild(valueElement);
			
			// Arrays nest as value, then array, then data; each item then adds its own value
			// element directly under data.
			XmlElement arrayElement = document.CreateElement("array");
			valueElement.AppendChild(arrayElement);
			
			XmlElement dataElement = document.CreateElement("data");
			arrayElement.AppendChild(dataElement);
			
			// Nested collections recurse to any depth, and one bad item fails the whole call.
			foreach(object item in collection)
			{
				if(!GenerateMethodAttribute(document, dataElement, item))
					return false;
			}
			return true;
		}
		string attribType = XmlRpcHandler.GetXmlRpcTypeName(attribute);
		
		// An empty type name means the attribute is null or of an unsupported type such as long or
		// decimal. The error is logged and false propagates up, so GenerateMethodDocument returns
		// null.
		if(attribType == string.Empty)
		{
			Debug.LogError(string.Format("Can't cast {0} attribute of type {1} to XmlRpcAttribute", attribute, attribute == null ? "null" : attribute.GetType().FullName));
			return false;
		}
		
		XmlElement scalarValueElement = document.CreateElement("value");
		parentElement.AppendChild(scalarValueElement);
		
		// The element is named after the XML-RPC type; for example, an int 42 becomes a value
		// element containing an i4 element with text 42.
		XmlElement typeElement = document.CreateElement(attribType);
		typeElement.InnerText = XmlRpcHandler.GetXmlRpcValue(attribute);
		scalarValueElement.AppendChild(typeElement);
		return true;
	}
	
	/// <summary>
	/// Parses server response xml string.
	/// </summary>
	/// <param name="response">Response to parse.</param>
	/// <returns>List of returned values.</returns>
	public static List<object> ParseResponse(string response)
	{
		XmlDocument document = new XmlDocument();
		try
		{
			// Malformed XML yields null rather than an exception.
			document.LoadXml(response);
		}
		catch(Exception)
		{
			return null;
		}
		
		// Null is returned for malformed XML, for a missing methodResponse, for a param without a
		// leading value element, and for any value that can't be read. A methodResponse with no
		// params element gives an empty list.
		XmlNode returnValuesNode = null;
		for(int i = 0; i < document.ChildNodes.Count; ++i)
		{
			XmlNode node = document.ChildNodes[i];
			if(node.Name != "methodResponse")
				continue;
			
			returnValuesNode = node;
			break;
		}
		
		if(returnValuesNode == null)
			return null;
		
		List<object> values = new List<object>();
		
		for(int i = 0; i < returnValuesNode.ChildNodes.Count; ++i)
		{
			XmlNode node = returnValuesNode.ChildNodes[i];
			if(node.Name != "params")
				continue;
			
			for(int j = 0; j < node.ChildNodes.Count; ++j)
			{
				XmlNode parameterNode = node.ChildNodes[j];
				if(parameterNode.Name != "param")
					continue;
				
				XmlNodeList typeNodes = parameterNode.ChildNodes;
				// Only the first child of param is checked, and it must be named value.
				if(typeNodes.Count == 0 || typeNodes[0].Name != "value")
					return null;
				
				object value = ParseValueNode(typeNodes[0]);
				// ParseValueNode signals failure with null, so one unreadable value discards every
				// value parsed so far.
				if(value == null)
					return null;
				values.Add(value);
			}
		}
		
		return values;
	}
	
	/// <summary>
	/// Parses value node.
	/// </summary>
	/// <param name="xmlNode">Xml node.</param>
	/// <returns>Object created from node.</returns>
	public static object ParseValueNode(XmlNode xmlNode)
	{
		if(xmlNode == null)
			return null;
		
		if(xmlNode.ChildNodes.Count == 0)
			return null;
		
		// The first child's name picks the type. A value that holds only text has a first child
		// named #text, which matches no case and yields null.
		XmlNode typeNode = xmlNode.ChildNodes[0];
		switch(typeNode.Name)
		{
			case "i4":
			// i4 and int are accepted as synonyms. A double is read into a float, so digits beyond
			// single precision are dropped.
			case "int":			return XmlRpcHandler.ParseInt(typeNode.InnerText);
			case "double":		return XmlRpcHandler.ParseFloat(typeNode.InnerText);
			case "string":		return typeNode.InnerText;
			case "boolean":		return XmlRpcHandler.ParseBool(typeNode.InnerText);
			case "dateTime.iso8601":	return XmlRpcHandler.ParseDateTime(typeNode.InnerText);
			case "array":		return XmlRpcHandler.ParseArray(typeNode);
			case "struct":		return XmlRpcHandler.ParseStruct(typeNode);
		}
		
		return null;
	}
	
	public static object ParseInt(string value)
	{
		int v;
		// Without a culture argument, TryParse uses the current culture. Text that fails to parse
		// or overflows Int32, such as 3000000000, gives null.
		return int.TryParse(value, out v) ? (object)v : null;
	}
	
	public static object ParseFloat(string value)
	{
		float v;
		// Invariant culture keeps the dot as the decimal separator whatever the device locale, so
		// 1.5 reads as 1.5f.
		return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (object)v : null;
	}
	
	public static object ParseBool(string value)
	{
		// Only "0" and empty text give false. "1", the form GetXmlRpcValue writes, gives true, as
		// does any other text.
		return value != "0" && value != string.Empty;
	}
	
	public static object ParseDateTime(string value)
	{
		DateTime v;
		// Reads the compact form that GetXmlRpcValue writes, or any form DateTime.TryParse knows.
		return DateTime.TryParseExact(value, "yyyyMMddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out v) || DateTime.TryParse(value, out v) ? (object)v : null;
	}
	
	public static object ParseArray(XmlNode typeNode)
	{
		// An array element with no children gives null, not an empty list.
		if(typeNode == null || typeNode.ChildNodes.Count == 0)
			return null;
		
		List<object> res = new List<object>();
		
		// The first child is taken as data without checking its name. Each of its children must be
		// a readable value, or the whole array is null; an empty data element gives an empty list.
		XmlNode dataNode = typeNode.ChildNodes[0];
		for(int i = 0; i < dataNode.ChildNodes.Count; ++i)
		{
			object val = ParseValueNode(dataNode.ChildNodes[i]);
			if(val == null)
				return null;
			res.Add(val);
		}
		return res;
	}
	
	public static object ParseStruct(XmlNode xmlNode)
	{
		// A struct with no children gives null, which fails the surrounding parse; children other
		// than member are skipped.
		if(xmlNode == null || xmlNode.ChildNodes.Count == 0)
			return null;
		
		Dictionary<string, object> res = new Dictionary<string, object>();
		for(int i = 0; i < xmlNode.ChildNodes.Count; ++i)
		{
			if(xmlNode.ChildNodes[i].Name != "member")
				continue;
			
			// ParseMember adds its entry into res in place.
			ParseMember(xmlNode.ChildNodes[i], ref res);
		}
		return res;
	}
	
	public static void ParseMember(XmlNode memberNode, ref Dictionary<string, object> res)
	{
		string name = string.Empty;
		object val = null;
		for(int i = 0; i < memberNode.ChildNodes.Count; ++i)
		{
			if(memberNode.ChildNodes[i].Name == "name")
			{
				name = memberNode.ChildNodes[i].InnerText;
			}
			else if(memberNode.ChildNodes[i].Name == "value")
			{
				val = ParseValueNode(memberNode.ChildNodes[i]);
			}
		}
		// A member with no name, or whose value can't be read, is dropped without failing the
		// struct. A repeated name keeps the last value.
		if(name == string.Empty || val == null)
			return;
		
		res[name] = val;
	}
	
	public static string GetXmlRpcTypeName(object o)
	{
		if(o == null)
			return string.Empty;
		
		// Matching is on the short type name, while GetXmlRpcValue matches the full name; float
		// and double both map to double.
		switch(o.GetType().Name)
		{
		case "Int32":	return "i4";
		case "Single":
		case "Double":	return "double";
		case "String":	return "string";
		case "Boolean": return "boolean";
		case "DateTime": return "dateTime.iso8601";
		default:		return string.Empty;
		}
	}
	
	public static string GetXmlRpcValue(object o)
	{
		if(o == null)
			return string.Empty;
		
		switch(o.GetType().FullName)
		{
		case "System.Int32":
		case "System.Single":
		case "System.Double":
		case "System.String":
			// Invariant culture keeps 1.5f written as 1.5 on any locale.
			return Convert.ToString(o, CultureInfo.InvariantCulture);
		case "System.Boolean":
			// Booleans are written as 1 or 0, the forms ParseBool reads back.
			return (bool)o ? "1" : "0";
		case "System.DateTime":
			// Uses the same compact pattern that ParseDateTime tries first; no time zone is
			// written.
			return ((DateTime)o).ToString("yyyyMMddTHH:mm:ss", CultureInfo.InvariantCulture);
		default:
			return string.Empty;
		}
	}
	#endregion

	/// <summary>
	/// Forwards straight to SendRequest.
	/// </summary>
	public static void SendModeRequest(IXmlRpcRequest request, Action<RequestResponseInfo> callback, bool async = false)
	{
		SendRequest(request, callback);
	}

	public static void SendRequest(IXmlRpcRequest request, Action<RequestResponseInfo> callback)
	{
		// Passes the request and callback unchanged to XmlRpcWWWWrapper.SendRequest.
		XmlRpcWWWWrapper.SendRequest(request, callback);
	}

	public static IXmlRpcResponse CreateResponse(RequestType requestType)
	{
		// Each RequestType gets its own response class. The default branch is reached only for a
		// value outside the declared members, such as (RequestType)99.
		switch (requestType)
		{
			case RequestType.GetUserIdIG:
				return new GetUserIdIGResponse();
			case RequestType.GetUserIdFB:
				return new GetUserIdFBResponse();
			case RequestType.GetUserIdGP:
				return new GetUserIdGPResponse();
			case RequestType.GetUserIdGC:
				return new GetUserIdGCResponse();
			case RequestType.SetUserIdIG:
				return new SetUserIdIGResponse();
			case RequestType.SetUserIdFB:
				return new SetUserIdFBResponse();
			case RequestType.SetUserIdGP:
				return new SetUserIdGPResponse();
			case RequestType.SetUserIdGC:
				return new SetUserIdGCResponse();
			case RequestType.Migration:
				return new MigrationResponse();
			case RequestType.GetProgress:
				return new GetProgressResponse();
			case RequestType.SetProgress:
				return new SetProgressResponse();
			case RequestType.SetLevelProgress:
				return new SetLevelProgressResponse();
			case RequestType.GetLevelProgress:
				return new GetLevelProgressResponse();
			case RequestType.FindUserIG:
				return new FindUserIGResponse();
			case RequestType.FindUserFB:
				return new FindUserFBResponse();
			case RequestType.FindUserGP:
				return new FindUserGPResponse();
			case RequestType.FindUserGC:
				return new FindUserGCResponse();
			case RequestType.GetSkills:
				return new GetSkillsResponse();
			case RequestType.SetSkills:
				return new SetSkillsResponse();
			case RequestType.SetAchievement:
				return new SetAchievementResponse();
			case RequestType.GetAchievement:
				return new GetAchievementResponse();
            case RequestType.GetGifts:
                return new GetGiftsResponse();
            case RequestType.SendGift:
                return new SendGiftResponse();
            case RequestType.GetLastSendedGiftTime:
                return new GetLastSendedGiftTimeResponse();
            case RequestType.UseLive:
                return new UseLiveResponse();
            case RequestType.UseKeys:
                return new UseKeysResponse();
            case RequestType.GetKeysCount:
                return new GetKeysCountResponse();
            case RequestType.GetLivesCount:
                return new GetLivesCountResponse();
            case RequestType.SetWarnedGifts:
                return new SetWarnedGiftsResponse();
            case RequestType.GetRangeLevelsProgress:
                return new GetRangeLevelsProgressResponse();
            case RequestType.GetLastSentGifts:
                return new GetLastSentGiftsResponse();
            case RequestType.SendGifts:
                return new SendGiftsResponse();

			default:
				return null;
		}
	}
}

/*
 * Collects per-receiver send outcomes from a batch gift reply. SetResponse expects the first
 * parsed element to be a sequence of dictionaries, keeps those holding both "receiverid" and
 * "issent", and writes them into SendResults keyed by receiver id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SendGiftsResponse : IXmlRpcResponse
{
	#region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
		get { return XmlRpcHandler.RequestType.SendGifts; }
	}

	public string Error
    {
		get;
		private set;
	}

    #endregion

    #region public methods
    
    /// <summary>
    /// Initialized here, so it is empty rather than null when parsing fails. Repeated SetResponse
    /// calls add to the same dictionary.
    /// </summary>
    public Dictionary<int, bool> SendResults = new Dictionary<int, bool>();

    public void SetResponse(string response)
    {
        List<object> list = XmlRpcHandler.ParseResponse(response);
        if (list == null || list.Count < 1 || !(list[0] is IEnumerable<object>))
        {
            Error = "Cannot recognize response";

            return;
        }

        // Items that are not an IDictionary become null through the as-cast and are dropped by the
        // where clause, as are dictionaries missing either key.
        var results = from x in (list[0] as IEnumerable<object>).Select(x => x as IDictionary)
                      where x != null && x.Contains("receiverid") && x.Contains("issent")
                      select x;
        foreach (IDictionary result in results)
        {
            // The indexer assignment lets a duplicate receiver id keep its last result instead of
            // throwing. The values must be int and bool, or the casts throw.
            SendResults[(int)result["receiverid"]] = (bool)result["issent"];
        }
	}

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
        info = string.Empty;
    }

    #endregion
}

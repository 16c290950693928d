/*
 * Reads a list of skill names from a parsed XML-RPC reply and formats them for debug output.
 * SetResponse takes the first element that XmlRpcHandler.ParseResponse returns and stores its
 * items in Skills. GetDebugInfo later reads Skills together with the originating GetSkillsRequest.
 * Execute is empty, so callers only read Skills and Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GetSkillsResponse : IXmlRpcResponse
{
    #region implemented abstract members of IXmlRpcResponse

    public XmlRpcHandler.RequestType RequestType
    {
        get { return XmlRpcHandler.RequestType.GetSkills; }
    }

    public string Error 
    { 
        get; 
        private set; 
    }

    #region public methods

    public IEnumerable<string> Skills
    {
        get;
        private set;
    }

    public void SetResponse(string response)
    {
        List<object> list = XmlRpcHandler.ParseResponse(response);
        if (list == null || list.Count < 1)
        {
            Error = "Cannot recognize response";

            return;
        }
        // The first element must be a List<object> of strings; any other shape throws at these
        // casts instead of setting Error.
        var skills = (List<object>)list[0];
        Skills = skills.ConvertAll(x => (string)x);
    }

    public void Execute(IXmlRpcRequest parentRequest)
    {
    }

    public void GetDebugInfo(IXmlRpcRequest parentRequest, out string info)
    {
        var request = parentRequest as GetSkillsRequest;
        info = string.Format("RecieverId={0}", request.UserId);
        // Aggregate appends each skill on its own indented line after the receiver id, so
        // ["a","b"] gives "RecieverId=7\n a\n b". A null Skills, as after a failed parse, leaves
        // only the id line.
        info = (Skills ?? Enumerable.Empty<string>()).Aggregate(info, (current, skill) => current + "\n " + skill);
    }

    #endregion

    #endregion
}

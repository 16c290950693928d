// Stand-in for the game's XML-RPC server: reads a methodCall and writes a methodResponse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GameServerStandIn
{
    public static class XmlRpc
    {
        public static List<object> ReadCall(string xml, out string methodName)
        {
            var call = XDocument.Parse(xml).Root;
            methodName = (string)call.Element("methodName");
            var parameters = call.Element("params");
            return parameters == null ? new List<object>() : parameters.Elements("param").Select(p => ReadValue(p.Element("value"))).ToList();
        }

        static object ReadValue(XElement value)
        {
            var typed = value.Elements().FirstOrDefault();
            if (typed == null)
                return value.Value;
            switch (typed.Name.LocalName)
            {
                case "i4":
                case "int": return int.Parse(typed.Value, CultureInfo.InvariantCulture);
                case "boolean": return typed.Value == "1";
                case "double": return double.Parse(typed.Value, CultureInfo.InvariantCulture);
                case "array": return typed.Element("data").Elements("value").Select(ReadValue).ToList();
                case "struct": return typed.Elements("member").ToDictionary(m => (string)m.Element("name"), m => ReadValue(m.Element("value")));
                // dateTime.iso8601 and base64 values come back as their raw element text here,
                // where the XML-RPC standard defines them as a date-time and Base64-encoded
                // binary.
                default: return typed.Value;
            }
        }

        public static string WriteResponse(object result)
        {
            var response = new XElement("methodResponse", new XElement("params", new XElement("param", WriteValue(result))));
            return new XDeclaration("1.0", "utf-8", null) + response.ToString(SaveOptions.DisableFormatting);
        }

        public static string WriteFault(string message)
        {
            var fault = new Dictionary<string, object> { { "faultCode", 1 }, { "faultString", message } };
            return new XDeclaration("1.0", "utf-8", null) + new XElement("methodResponse", new XElement("fault", WriteValue(fault))).ToString(SaveOptions.DisableFormatting);
        }

        static XElement WriteValue(object value)
        {
            if (value is int)
                return new XElement("value", new XElement("i4", value));
            if (value is bool)
                return new XElement("value", new XElement("boolean", (bool)value ? "1" : "0"));
            if (value is string)
                return new XElement("value", new XElement("string", value));
            var members = value as IDictionary<string, object>;
            if (members != null)
                return new XElement("value", new XElement("struct", members.Select(m => new XElement("member", new XElement("name", m.Key), WriteValue(m.Value)))));
            return new XElement("value", new XElement("array", new XElement("data", ((IEnumerable)value).Cast<object>().Select(WriteValue))));
        }
    }
}

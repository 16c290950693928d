/*
 * Interface for an XML declaration: the version can only be read, while the encoding and
 * standalone values can be set.
 */
namespace Newtonsoft.Json.Converters
{
  internal interface IXmlDeclaration : IXmlNode
  {
    string Version { get; }
    string Encoding { get; set; }
    string Standalone { get; set; }
  }
}

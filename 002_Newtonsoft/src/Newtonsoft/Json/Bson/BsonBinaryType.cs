using System;

namespace Newtonsoft.Json.Bson
{
  /// <summary>
  /// <a href="http://bsonspec.org/#/specification">Binary JSON</a> element types.
  /// </summary>
  internal enum BsonBinaryType : byte
  {
    /// <summary>
    /// Binary data.
    /// </summary>
    Binary = 0x00,

    /// <summary>
    /// JavaScript function
    /// </summary>
    Function = 0x01,

    /// <summary>
    /// Binary data (Old)
    /// </summary>
    [Obsolete("This type has been deprecated in the BSON specification. Use Binary instead.")]
    Data = 0x02,

    /// <summary>
    /// UUID
    /// </summary>
    Uuid = 0x03,

    /// <summary>
    /// MD5
    /// </summary>
    Md5 = 0x05,

    /// <summary>
    /// User defined
    /// </summary>
    UserDefined = 0x80,
  }
}

using System;

namespace Newtonsoft.Json.Bson
{
  /// <summary>
  /// <a href="http://bsonspec.org/#/specification">Binary JSON</a> element types.
  /// </summary>
  internal enum BsonType : sbyte
  {
    /// <summary>
    /// 64 bit float
    /// </summary>
    Number = 1,

    /// <summary>
    /// UTF-8 string
    /// </summary>
    String = 2,

    /// <summary>
    /// Embedded document
    /// </summary>
    Object = 3,

    /// <summary>
    /// Embedded array
    /// </summary>
    Array = 4,

    /// <summary>
    /// Binary data
    /// </summary>
    Binary = 5,

    /// <summary>
    /// Undefined - Deprecated
    /// </summary>
    Undefined = 6,

    /// <summary>
    /// 12 byte Object id
    /// </summary>
    Oid = 7,

    /// <summary>
    /// Boolean false
    /// </summary>
    Boolean = 8,

    /// <summary>
    /// UTC Datetime
    /// </summary>
    Date = 9,

    /// <summary>
    /// Null
    /// </summary>
    Null = 10,

    /// <summary>
    /// Regex
    /// </summary>
    Regex = 11,

    /// <summary>
    /// DBPointer - Deprecated
    /// </summary>
    Reference = 12,

    /// <summary>
    /// Javascript
    /// </summary>
    Code = 13,

    /// <summary>
    /// Symbol - Deprecated
    /// </summary>
    Symbol = 14,

    /// <summary>
    /// Javascript with scope
    /// </summary>
    CodeWScope = 15,

    /// <summary>
    /// 32 bit int
    /// </summary>
    Integer = 16,

    /// <summary>
    /// Timestamp
    /// </summary>
    TimeStamp = 17,

    /// <summary>
    /// 64 bit int
    /// </summary>
    Long = 18,

    /// <summary>
    /// Min key
    /// </summary>
    MinKey = -1,

    /// <summary>
    /// Max key
    /// </summary>
    MaxKey = 127
  }
}

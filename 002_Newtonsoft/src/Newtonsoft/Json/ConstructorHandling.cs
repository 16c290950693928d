namespace Newtonsoft.Json
{
  /// <summary>
  /// Specifies how constructors are used when initializing objects during deserialization by the <see cref="JsonSerializer"/>.
  /// </summary>
  public enum ConstructorHandling
  {
    /// <summary>
    /// First attempt to use the public default constructor, then fall back to basic constructor handling and lastly single argument, non-public default constructor handling.
    /// </summary>
    Default = 0,
    /// <summary>
    /// Json.NET will use a non-public default constructor before falling back to a non-public constructor with arguments.
    /// <example>
    ///   <code lang="cs" source="..\Src\Newtonsoft.Json.Tests\Documentation\SerializationTests.cs" region="AllowNonPublicDefaultConstructor" title="AllowNonPublicDefaultConstructor Example" />
    /// </example>
    /// </summary>
    AllowNonPublicDefaultConstructor = 1
  }
}

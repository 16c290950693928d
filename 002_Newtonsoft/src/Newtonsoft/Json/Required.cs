namespace Newtonsoft.Json
{
  /// <summary>
  /// Specifies how a <see cref="JsonSchema"/> applies to a property.
  /// </summary>
  public enum Required
  {
    /// <summary>
    /// The property is not required. The default state.
    /// </summary>
    Default,
    /// <summary>
    /// The property must be defined but can be a null value.
    /// </summary>
    AllowNull,
    /// <summary>
    /// The property must be defined and cannot be a null value.
    /// </summary>
    Always
  }

}

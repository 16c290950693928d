using System.Xml;
using FatalFightUniversalLib;

/// <summary>
/// Outcome of a store purchase, whatever the platform. Each platform saves and loads its own form.
/// </summary>
public abstract class PurchaseResultBase
{
    public enum PurchaseResultType
    {
        Complete,
        Failed,
        Canceled,
        Invalid
    }

    public PurchaseResultType PurchaseResult { get; protected set; }
    public ProductType ProductType { get; protected set; }
    public string OrderId { get; protected set; }
    public string Signature { get; protected set; }
    public string Token { get; protected set; }
    public string OriginalJSON { get; protected set; }

    public abstract PurchaseResultBase Clone();

    public abstract XmlNode Serialize(XmlDocument document);

    public abstract bool Deserialize(XmlNode element);
}

/*
 * Holds an Android purchase outcome and round-trips it through XML. Serialize writes the product
 * type, order id, signature and token as attributes of an AndroidPurchaseResult element, and
 * Deserialize reads the same four back. Purchase status and the original JSON are carried by the
 * constructor and Clone but not by the XML form.
 */
using UnityEngine;
using FatalFightUniversalLib;
using System.Xml;
/// <summary>
/// Содержит данные о результате покупки на Android
/// </summary>
public class AndroidPurchaseResult : PurchaseResultBase {
    /// <summary>
    /// Generates default data
    /// </summary>
    public AndroidPurchaseResult() {
    }
    /// <summary>
    /// Конструктор для создания объекта на основе данных
    /// </summary>
    /// <param name="purchaseResult">Статус покупки</param>
    /// <param name="productType">Тип продукта</param>
    /// <param name="orderId">orderId или purchaseToken</param>
    /// <param name="signature">Подпись данных</param>
    /// <param name="token">Необходимый token</param>
    /// <param name="json">Оригинальные данные покупки</param>
    public AndroidPurchaseResult(PurchaseResultType purchaseResult, ProductType productType, string orderId, string signature, string token, string json, bool log = true) {
        // Clone passes false here, so copies do not repeat this log line.
        if (log) {
            Debug.Log("AndroidPurchaseResult :" + productType.ToString() + " orderId = " + orderId);
        }
        PurchaseResult = purchaseResult;
        ProductType = productType;
        OrderId = orderId;
        Signature = signature;
        Token = token;
        OriginalJSON = json;
    }
    //создает копию класса
    public override PurchaseResultBase Clone() {
        var ret = new AndroidPurchaseResult(PurchaseResult, ProductType, OrderId, Signature, Token, OriginalJSON, false);
        return ret;
    }

    /// <summary>
    /// Returns an element created by the document but not attached to it, so the caller must append
    /// it. A null document yields null.
    /// </summary>
    public override XmlNode Serialize(XmlDocument document) {
        if (document == null) return null;

        var nResult = document.CreateElement("AndroidPurchaseResult");

        var atType = document.CreateAttribute("ProductType");
        var atOrderId = document.CreateAttribute("OrderId");
        var atSig = document.CreateAttribute("Signature");
        var atToken = document.CreateAttribute("Token");

        atType.Value = ProductType.ToString();
        atOrderId.Value = OrderId;
        atSig.Value = Signature;
        atToken.Value = Token;

        nResult.Attributes.Append(atType);
        nResult.Attributes.Append(atOrderId);
        nResult.Attributes.Append(atSig);
        nResult.Attributes.Append(atToken);

        return nResult;
    }
    public override bool Deserialize(XmlNode element) {
        // The element name must match the one Serialize writes.
        if (element == null || element.Name != "AndroidPurchaseResult" || element.Attributes == null) return false;

        var atType = element.Attributes["ProductType"];
        var atOrderId = element.Attributes["OrderId"];
        var atSig = element.Attributes["Signature"];
        var atToken = element.Attributes["Token"];

        // All four attributes are required, and if any is missing this object is left unchanged.
        if (atType == null || atOrderId == null || atSig == null || atToken == null) return false;

        try {
            // Parsing ignores case. An unknown name logs an error and returns false before any
            // field is assigned.
            ProductType = (ProductType)System.Enum.Parse(typeof(ProductType), atType.Value , true);
        } catch {
            Debug.LogError("Unknown product " + atType.Value);
            return false;
        }

        // PurchaseResult and OriginalJSON keep whatever values they already had.
        OrderId = atOrderId.Value;
        Signature = atSig.Value;
        Token = atToken.Value;

        return true;
    }

    public override int GetHashCode() {
        // The hash depends only on Token, so two results with the same Token hash alike whatever
        // their other fields.
        return Token.GetHashCode();
    }
}

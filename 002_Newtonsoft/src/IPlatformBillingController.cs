using System;
using System.Collections.Generic;
using FatalFightUniversalLib;

/// <summary>
/// Per-platform store abstraction. Init, purchase, consume and restore all report their outcome
/// through callbacks instead of return values.
/// </summary>
public interface IPlatformBillingController
{
	IEnumerable<PurchaseResultBase> NonConsumedPurchases { get; }

	IEnumerable<ProductType> RestoredProducts { get; }

	bool IsInited { get; }

	void Init(Action<bool> result);

	void PurchaseProduct(ProductType productType, Action<PurchaseResultBase> result);

	void ConsumeProduct(ProductType productType, Action<PurchaseResultBase> result, bool forceConsume = false);

	string GetProductPriceForCurrentReginon(ProductType productType);

	/// <summary>
	/// Restores the products which were been bought before using this device.
	/// </summary>
	/// <param name="result">Result.</param>
	void RestoreProducts(Action<bool> result);

	/// <summary>
	/// Gets the price in float type.
	/// </summary>
	/// <returns>The price.</returns>
	/// <param name="productType">Product type.</param>
	/// <param name="price">Price.</param>
	/// <param name="currencyCode">Currency code.</param>
	bool GetPrice(ProductType productType, out float price, out string currencyCode);
}

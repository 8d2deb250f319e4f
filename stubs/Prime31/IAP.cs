// Stand-in for the Prime31 in-app billing plug-in (IAP, IAPProduct). Purchases answer unpaid: each
// purchase callback gets what purchaseHandler answers for the product, false unless a test sets it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProduct
{
	public string productId;
}

public static class IAP
{
	// Product id -> paid?
	public static Func<string, bool> purchaseHandler = productId => false;

	public static void init (string androidPublicKey) { }

	// Answers the products asked for on this platform.
	public static void requestProductData (string[] androidProductIdentifiers, string[] iosProductIdentifiers, Action<List<IAPProduct>> completionHandler)
	{
		string[] ids = Application.platform == RuntimePlatform.Android ? androidProductIdentifiers : iosProductIdentifiers;
		completionHandler(ids.Select(id => new IAPProduct { productId = id }).ToList());
	}

	public static void purchaseConsumableProduct (string productId, Action<bool> completionHandler)
	{
		completionHandler(purchaseHandler(productId));
	}

	public static void purchaseNonconsumableProduct (string productId, Action<bool> completionHandler)
	{
		completionHandler(purchaseHandler(productId));
	}
}

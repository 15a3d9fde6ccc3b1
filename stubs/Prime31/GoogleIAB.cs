// Stand-in for the billing plug-in (Prime31 Google IAB): the store takes no payment and answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// The product ids that the store holds for this player: empty unless a test adds one.
		public static readonly List<string> Store = new List<string>();

		public static void init(string publicKey)
		{
			EngineLoop.Later(GoogleIABManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			var purchases = new List<GooglePurchase>();
			foreach (string id in Store) {
				purchases.Add(new GooglePurchase(id));
			}
			EngineLoop.Later(() => GoogleIABManager.QueryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
		}

		public static void purchaseProduct(string sku)
		{
			EngineLoop.Later(() => GoogleIABManager.PurchaseFailed("unpaid: the store stand-in takes no payment for " + sku, 1));
		}

		public static void consumeProduct(string sku)
		{
			EngineLoop.Later(() => Consume(sku));
		}

		public static void consumeProducts(string[] skus)
		{
			EngineLoop.Later(() => {
				foreach (string sku in skus) {
					Consume(sku);
				}
			});
		}

		static void Consume(string sku)
		{
			if (Store.Remove(sku)) {
				GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase(sku));
			} else {
				GoogleIABManager.ConsumePurchaseFailed("not owned: " + sku);
			}
		}
	}
}

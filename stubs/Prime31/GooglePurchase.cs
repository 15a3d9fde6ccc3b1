// Stand-in for the billing plug-in (Prime31 Google IAB): a purchase and a product's store details.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;

		public GooglePurchase(string productId) { this.productId = productId; }

		public override string ToString() { return "<GooglePurchase> productId: " + productId; }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable list && !(obj is string)) {
				foreach (object item in list) {
					Debug.Log(item);
				}
			} else {
				Debug.Log(obj);
			}
		}
	}
}

// Stand-in for the app store's billing service (not rebuilt): every purchase answers unpaid and no
// product has a localised price. Only a test's own call may set PaidAnswer or a price.
using System.Collections.Generic;
using UnityEngine;

public static class AppStore {
	public static bool PaidAnswer;
	public static readonly Dictionary<string, string> LocalisedPrices = new Dictionary<string, string>();

	public static bool Purchase(string productId) {
		Debug.Log("store: purchase " + productId + (PaidAnswer ? " paid" : " unpaid"));
		return PaidAnswer;
	}

	public static string GetLocalisedPrice(string productId) {
		string price;
		return LocalisedPrices.TryGetValue(productId, out price) ? price : null;
	}
}

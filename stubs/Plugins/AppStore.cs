// Stands in for the app store (in-app purchases) behind AM_Purchase: holds the product ids it is given,
// answers init as ready, and answers every purchase and restore as unpaid, unless SetPaid marked the product.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppStore {
	public static string[] products = new string[0];
	public static List<string> paid = new List<string>();

	public static void Init(string[] productIds, Action<bool> callback) {
		products = productIds;
		Debug.Log("AppStore: ready");
		callback(true);
	}

	public static void Purchase(string productId, Action<bool> callback) {
		bool res = paid.Contains(productId);
		Debug.Log("AppStore: purchase " + productId + (res ? " paid" : " unpaid"));
		callback(res);
	}

	public static void Restore(string productId, Action<bool> callback) {
		bool res = paid.Contains(productId);
		Debug.Log("AppStore: restore " + productId + (res ? " paid" : " unpaid"));
		callback(res);
	}

	// For tests only: marks the product as paid
	public static void SetPaid(string productId) {
		if (!paid.Contains(productId)) paid.Add(productId);
	}
}

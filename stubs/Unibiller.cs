/*
 * Stand-in for the in-app billing plug-in: reads the store's items from the inventory resource
 * (unibillInventory.json) and never takes money. Every purchase answers unpaid (onPurchaseFailed);
 * nothing here raises a completed or cancelled purchase, so nothing is ever sold. The callbacks
 * are plain static delegate fields so that a test can raise them itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

public enum UnibillState {
	SUCCESS
}

/// <summary>
/// One item of the store.
/// </summary>
public class PurchasableItem {
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }

	public PurchasableItem(string id, string name, string localizedPriceString) {
		this.Id = id;
		this.name = name;
		this.localizedPriceString = localizedPriceString;
	}
}

/// <summary>
/// A completed purchase: the item and its receipt.
/// </summary>
public class PurchaseEvent {
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	public PurchaseEvent(PurchasableItem item, string receipt) {
		PurchasedItem = item;
		Receipt = receipt;
	}
}

public static class Unibiller {
	public static Action<UnibillState> onBillerReady;
	public static Action<bool> onTransactionsRestored;
	public static Action<PurchasableItem> onPurchaseCancelled;
	public static Action<PurchasableItem> onPurchaseFailed;
	public static Action<PurchaseEvent> onPurchaseCompleteEvent;

	static PurchasableItem[] items = new PurchasableItem[0];
	static bool ready;

	// Reads the inventory, becomes ready and raises onBillerReady.
	public static void Initialise() {
		TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
		items = Parse(inventory.text);
		ready = true;
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem[] AllPurchasableItems {
		get { return (PurchasableItem[])items.Clone(); }
	}

	public static bool IsUnibillerReady() {
		return ready;
	}

	public static void clearTransactions() {
	}

	public static int GetPurchaseCount(PurchasableItem item) {
		return 0;
	}

	// Always unpaid: raises onPurchaseFailed for the item.
	public static void initiatePurchase(string purchasableId) {
		PurchasableItem item = Array.Find(items, i => i.Id == purchasableId);
		if (onPurchaseFailed != null)
			onPurchaseFailed(item);
	}

	// Clears the callbacks and the readiness between runs of the host.
	internal static void ResetForHost() {
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
		items = new PurchasableItem[0];
		ready = false;
	}

	// { "items": [ { "id": "...", "name": "...", "price": "$0.99" }, ... ] }, in store order.
	static PurchasableItem[] Parse(string json) {
		using (JsonDocument doc = JsonDocument.Parse(json)) {
			List<PurchasableItem> list = new List<PurchasableItem>();
			foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray()) {
				list.Add(new PurchasableItem(
					e.GetProperty("id").GetString(),
					e.GetProperty("name").GetString(),
					e.GetProperty("price").GetString()));
			}
			return list.ToArray();
		}
	}
}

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
	SUCCESS,
	CRITICAL_ERROR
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

	/// <summary>
	/// Reads the inventory, becomes ready and raises onBillerReady. Without a readable inventory
	/// it stays not ready and reports CRITICAL_ERROR.
	/// </summary>
	public static void Initialise() {
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		PurchasableItem[] parsed = inventory == null ? null : Parse(inventory.text);
		if (parsed == null) {
			items = new PurchasableItem[0];
			ready = false;
			Debug.Log("Unibiller: no readable inventory");
			if (onBillerReady != null)
				onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		items = parsed;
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

	/// <summary>
	/// Always unpaid: raises onPurchaseFailed for the item. An id not in the inventory only logs.
	/// </summary>
	public static void initiatePurchase(string purchasableId) {
		PurchasableItem item = null;
		foreach (PurchasableItem i in items) {
			if (i.Id == purchasableId) {
				item = i;
				break;
			}
		}
		if (item == null) {
			Debug.Log("Unibiller: unknown item " + purchasableId);
			return;
		}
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
		try {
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
		} catch (Exception) {
			return null;
		}
	}
}

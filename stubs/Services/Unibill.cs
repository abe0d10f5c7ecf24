// Stand-in for the Unibill billing service (Unibiller, PurchasableItem, UnibillState and, in namespace
// Unibill, PurchaseEvent / PurchaseFailedEvent). It sells nothing: every purchase it is asked for fails.
// Its items are the game's product list, ProjectSettings/UnibillInventory.txt (one product id a line).
using System;
using System.Collections.Generic;
using System.IO;
using Unibill;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; private set; }
	public PurchasableItem(string id) { Id = id; }
}

public static class Unibiller
{
	static PurchasableItem[] items = new PurchasableItem[0];

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static PurchasableItem[] AllPurchasableItems { get { return items; } }

	/// <summary>Reads the product list (plus any extra items) and reports the biller ready, or a critical error without the list.</summary>
	public static void Initialise(List<PurchasableItem> runtimeProducts = null)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "UnibillInventory.txt");
		List<PurchasableItem> list = new List<PurchasableItem>();
		bool found = File.Exists(path);
		if (found)
			foreach (string line in File.ReadAllLines(path))
				if (line.Trim().Length > 0) list.Add(new PurchasableItem(line.Trim()));
		if (runtimeProducts != null) list.AddRange(runtimeProducts);
		items = list.ToArray();
		Debug.Log("Unibill: " + items.Length + " items" + (found ? "" : ", product list missing: " + path));
		if (onBillerReady != null) onBillerReady(found ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(items, i => i.Id == id);
	}

	/// <summary>There is no store here: the purchase fails at once.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
	{
		Debug.Log("Unibill: purchase of " + (item == null ? "(none)" : item.Id) + " failed: no store");
		if (onPurchaseFailed != null) onPurchaseFailed(new PurchaseFailedEvent(item, "No billing service on this platform"));
	}

	/// <summary>For tests only: completes a purchase of the given product as if the store had charged for it.</summary>
	public static void CompletePurchaseForTest(string productId)
	{
		PurchasableItem item = GetPurchasableItemById(productId);
		if (item == null) throw new ArgumentException("Unknown product: " + productId);
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
	}

	/// <summary>For tests only: forgets the items and every handler, as a fresh start of the game would.</summary>
	public static void ResetForTest()
	{
		items = new PurchasableItem[0];
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
		onPurchaseDeferred = null;
	}
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Message { get; private set; }
		public PurchaseFailedEvent(PurchasableItem item, string message) { PurchasedItem = item; Message = message; }
	}
}

/*
 * Sets up in-app purchasing for one test item. ExampleAssets describes the store contents, a
 * single lifetime good sold on the market for 0.50, and ExampleWindowScript passes them to
 * SoomlaStore.Initialize in Start before it listens to store events. Each event is written to the
 * debug log and appended to event_log, while text keeps only the latest one. OnItemPurchased sets
 * the saved IAP_TEST flag, which BuyMultiplier.Update checks in order to hide its button.
 */
using UnityEngine;
using System.Collections.Generic;

using Soomla;
using Soomla.Store;

public class ExampleAssets : IStoreAssets {
	
	public const string TEST_ID = 			"gridartis_iap_test_001";
	
	/// <summary>
	/// A lifetime good is bought once and kept. The market item reuses TEST_ID, so the store item
	/// id and the market product id are the same.
	/// </summary>
	public static LifetimeVG TEST = new LifetimeVG(
		"Test",									 						 // name
		"A simple test.",															 // description
		TEST_ID,												 						 // item id
		new PurchaseWithMarket(new MarketItem(TEST_ID, 0.50)));
	
	/** IStoreAssets **/
	
	public int GetVersion() {
		return 4;
	}
	
	/// <summary>
	/// Currencies, currency packs and categories return empty arrays rather than null, so the store
	/// is given none of them.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] { };
	}
	
	// Goods could be a currency as well
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] { TEST };
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] { };
	}
	
	// A category does not have to include all the goods
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[] { };
	}
}


public class ExampleWindowScript : MonoBehaviour {
	private string text = string.Empty;

	private string event_log = "<nothing>";
	
	// Use this for initialization
	void Start () {
		SoomlaStore.Initialize(new ExampleAssets());
		StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnItemPurchaseStarted         += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased         += OnItemPurchased;
		StoreEvents.OnUnexpectedStoreError += 	OnUnexpectedStoreError;
	}

	/// <summary>
	/// Detaches every handler added in Start, because the store events are static and would
	/// otherwise keep calling into this destroyed object.
	/// </summary>
	void OnDestroy () {
		StoreEvents.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
	}
	
	public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi) {
		Debug.Log("OnMarketPurchaseStarted: " + pvi.ItemId);
		// Entries are appended with no separator, so they run together after the starting text.
		event_log = event_log + "OnMarketPurchaseStarted: " + pvi.ItemId;
	}

	public void OnMarketPurchase(PurchasableVirtualItem pvi, string str, Dictionary<string, string> dic) {
		Debug.Log("OnMarketPurchase: " + pvi.ItemId + " " + str);
		text = "OnMarketPurchase: " + pvi.ItemId + " " + str;
		event_log = event_log + "OnMarketPurchase: " + pvi.ItemId;
	}
	
	public void OnItemPurchaseStarted(PurchasableVirtualItem pvi) {
		Debug.Log("OnItemPurchaseStarted: " + pvi.ItemId);
		text = "OnItemPurchaseStarted: " + pvi.ItemId;
		event_log = event_log + "OnItemPurchaseStarted: " + pvi.ItemId;
	}
	
	public void OnItemPurchased(PurchasableVirtualItem pvi, string str) {
		Debug.Log("OnItemPurchased: " + pvi.ItemId + " " + str);
		text = "OnItemPurchased: " + pvi.ItemId + " " + str;
		event_log = event_log + "OnItemPurchased: " + pvi.ItemId;
		// Loads before setting the flag so that other saved values are kept when Save writes the
		// data back.
		SaveLoad.Load();
		SaveLoad.meta.bool_values["IAP_TEST"] = true;
		SaveLoad.Save();
	}

	public void OnUnexpectedStoreError(int err) {
		Debug.Log("OnUnexpectedErrorInStore: " + err);
		text = "OnUnexpectedErrorInStore: " + err;
		event_log = event_log + "OnUnexpectedErrorInStore: " + err;
	}
}

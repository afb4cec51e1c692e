// Stand-in for Soomla's store (Soomla.Store) and the platform billing behind it. Nothing is
// bought: the market answers unpaid, and only a test's own call sets it paid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;

        public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
    }

    public class PurchaseWithMarket
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    public class PurchasableVirtualItem
    {
        public string Name, Description, ItemId;
        public PurchaseWithMarket PurchaseType;
    }

    public class VirtualGood : PurchasableVirtualItem
    {
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrency : PurchasableVirtualItem
    {
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
    }

    public class VirtualCategory
    {
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<int> OnUnexpectedStoreError;
    }

    // The platform's billing: unpaid, unless a test's own call pays it.
    public static class Market
    {
        public static bool paid;
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            // Only goods are searched, and an unknown id passes null to the events. Soomla's
            // StoreInventory searches every kind of item and throws VirtualItemNotFoundException
            // for an unknown id.
            PurchasableVirtualItem item = Array.Find(SoomlaStore.assets.GetGoods(), g => g.ItemId == itemId);
            StoreEvents.OnItemPurchaseStarted?.Invoke(item);
            StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
            if (!Market.paid)
            {
                Console.WriteLine("Market: " + itemId + " not paid");
                return;
            }
            // Here both purchase events fire at once inside BuyItem.
            StoreEvents.OnMarketPurchase?.Invoke(item, "payload", new Dictionary<string, string>());
            StoreEvents.OnItemPurchased?.Invoke(item, "payload");
        }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            Console.WriteLine("Store initialised with " + storeAssets.GetGoods().Length + " good(s)");
        }
    }
}

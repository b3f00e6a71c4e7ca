// Stand-in for the Soomla store (Soomla.Store): the catalogue types, initialisation, buying and the
// purchase event. The market is a billing service: every purchase is cancelled unpaid; only a test's
// own call (StoreInventory.paying) makes it pay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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

    public abstract class VirtualItem
    {
        public string ItemId;

        /// <summary>
        /// Name and description are dropped; Soomla's VirtualItem keeps them as Name and
        /// Description.
        /// </summary>
        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood
    {
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualCategory
    {
    }

    public abstract class PurchaseType
    {
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem { ProductId = productId, Price = price };
        }
    }

    public static class SoomlaStore
    {
        // The items for sale, read from the catalogue.
        internal static VirtualCurrencyPack[] items = new VirtualCurrencyPack[0];

        public static bool Initialize(IStoreAssets storeAssets)
        {
            items = storeAssets.GetCurrencyPacks();
            Debug.Log("store: initialized with " + storeAssets.GetType().Name + " version " + storeAssets.GetVersion() + ", " + items.Length + " items");
            return true;
        }
    }

    public static class StoreInventory
    {
        // Set by a test only: the market then completes purchases.
        internal static bool paying;

        public static void BuyItem(string itemId)
        {
            // Only currency packs are searched, and an unknown id throws from First; Soomla
            // searches all its items and throws VirtualItemNotFoundException.
            PurchasableVirtualItem item = SoomlaStore.items.First(i => i.ItemId == itemId);
            MarketItem market = ((PurchaseWithMarket)item.PurchaseType).MarketItem;
            Debug.Log("store: buy " + itemId + " (" + market.ProductId + ", " + market.Price + "): " + (paying ? "paid" : "cancelled, not paid"));
            if (paying)
            {
                // Only the event is raised; Soomla would also add the pack's currency to the
                // player's balance.
                StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
            }
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
    }
}

// Stand-in for the Soomla store (Soomla.Store): item balances kept in PlayerPrefs, purchases with a
// virtual currency priced by the game's store assets, and the currency balance event. A market
// item (paid with real money) is never granted: the stand-in answers unpaid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public class VirtualItem
    {
        public string Name, Description, ItemId;
        public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;
        public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public abstract class VirtualGood : VirtualItem
    {
        public PurchaseType PurchaseType;
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
    }

    public static class SoomlaStore
    {
        internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            foreach (VirtualCurrency currency in storeAssets.GetCurrencies()) items[currency.ItemId] = currency;
            foreach (VirtualGood good in storeAssets.GetGoods()) items[good.ItemId] = good;
        }
    }

    public static class StoreEvents
    {
        /// <summary>(currency, balance, amount added) on each change of a currency's balance.</summary>
        public static System.Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
    }

    public static class StoreInventory
    {
        const string KEY_BALANCE = "soomla.balance.";

        public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt(KEY_BALANCE + itemId); }
        public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }
        public static void TakeItem(string itemId, int amount) { Change(itemId, -amount); }

        /// <summary>Pays the good's price in its currency and gives it; nothing when the balance is short.</summary>
        public static void BuyItem(string itemId)
        {
            VirtualGood good = SoomlaStore.items.TryGetValue(itemId, out VirtualItem item) ? item as VirtualGood : null;
            if (good == null) { Engine.Print("[store] no such item: " + itemId); return; }
            PurchaseWithVirtualItem price = good.PurchaseType as PurchaseWithVirtualItem;
            if (price == null) { Engine.Print("[store] " + itemId + ": market purchase not paid"); return; }
            // An unknown item or a short balance only prints and returns here, where Soomla throws
            // VirtualItemNotFoundException or InsufficientFundsException.
            if (GetItemBalance(price.TargetItemId) < price.Amount) { Engine.Print("[store] " + itemId + ": not enough " + price.TargetItemId); return; }
            TakeItem(price.TargetItemId, price.Amount);
            GiveItem(itemId, 1);
            Engine.Print("[store] bought " + itemId + " for " + price.Amount + " " + price.TargetItemId);
        }

        static void Change(string itemId, int amount)
        {
            int balance = System.Math.Max(0, GetItemBalance(itemId) + amount);
            PlayerPrefs.SetInt(KEY_BALANCE + itemId, balance);
            if (SoomlaStore.items.TryGetValue(itemId, out VirtualItem item) && item is VirtualCurrency currency)
                StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
        }
    }
}

using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// The store's items: the currency "vc", the characters at 25 "vc" each, and the removal of ads,
/// bought with real money.
/// </summary>
public class StoreAssets : IStoreAssets
{
    public const string CURRENCY = "vc";
    public const int CHARACTER_PRICE = 25;
    public const string AD_REMOVE = ".adremove";
    /// <summary>
    /// The characters' ids, which the scenes give the shop's items and the characters; the first
    /// one is owned from the start.
    /// </summary>
    public static string[] CHARACTERS = { "panda", "tiger", "koala", "penguin", "fox" };

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { new VirtualCurrency(Messages.currency, "", CURRENCY) };
    }

    public VirtualGood[] GetGoods()
    {
        List<VirtualGood> goods = new List<VirtualGood>();
        foreach (string id in CHARACTERS)
        {
            goods.Add(new LifetimeVG(id, "", id, new PurchaseWithVirtualItem(CURRENCY, CHARACTER_PRICE)));
        }
        goods.Add(new LifetimeVG("No Ads", "", AD_REMOVE, new PurchaseWithMarket(AD_REMOVE, 1.99)));
        return goods.ToArray();
    }
}

using Soomla.Store;

/// <summary>
/// The game's way into the store. The store assets are registered before the first call.
/// </summary>
public static class IStore
{
    static bool isRegistered = false;

    static void Register()
    {
        if (isRegistered)
        {
            return;
        }
        isRegistered = true;
        SoomlaStore.Initialize(new StoreAssets());
        if (StoreInventory.GetItemBalance(StoreAssets.CHARACTERS[0]) == 0)
        {
            StoreInventory.GiveItem(StoreAssets.CHARACTERS[0], 1);
        }
    }

    public static int GetBalance(string id)
    {
        Register();
        return StoreInventory.GetItemBalance(id);
    }

    /// <summary>
    /// An item is owned while its balance is above 0.
    /// </summary>
    public static bool IsPurchased(string id)
    {
        return GetBalance(id) > 0;
    }

    public static void Give(string id, int amount)
    {
        Register();
        StoreInventory.GiveItem(id, amount);
    }

    public static void Buy(string id)
    {
        Register();
        StoreInventory.BuyItem(id);
    }
}

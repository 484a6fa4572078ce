/*
 * Tracks the selected character and grants random unlocks. The selection is a GameObject name
 * stored under KEY_PLAYER in PlayerPrefs. SelectPlayer and UnlockRandomCharacter write it, and
 * GetLastSelectedPlayer reads it. Random unlocks pick indices that purchasableItems and
 * purchasableItemsSprite share.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerPurchaseManager : MonoBehaviour
{
    public const string KEY_PLAYER = "keyPlayer";

    public static PlayerPurchaseManager instance;
    public GameObject playerCharacterHolder;
    public GameObject[] purchasableItems;
    public Sprite[] purchasableItemsSprite;
    List<int> randomCharacterUniquelist = new List<int>();

    void Awake()
    {
        instance = instance == null ? this : instance;
    }

    /// <summary>
    /// True only when the balance is at least 25 and some item is still unowned.
    /// </summary>
    public bool IsToShowCharacter()
    {
        if (IStore.GetBalance("vc") >= 25 && IsCharactersAvailable())
        {
            return true;
        }
        return false;
    }

    bool IsCharactersAvailable()
    {
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            var purchasableItem = purchasableItems[i];
            if (!IStore.IsPurchased(purchasableItem.name))
            {
                return true;
            }
        }
        return false;
    }

    public Sprite UnlockRandomCharacter()
    {
        bool characterUnlocked = false;
        int randomNumber = 0;
        // Redraws until it finds an unowned index other than 0, so the first item is never granted
        // this way.
        while (!characterUnlocked)
        {
            randomNumber = UniqueRandomNumber(purchasableItems.Length, randomCharacterUniquelist);
            var purchasableItem = purchasableItems[randomNumber];
            if (!IStore.IsPurchased(purchasableItem.name) && randomNumber != 0)
            {
                // Buys directly through the Soomla inventory and also makes the item the current
                // selection.
                Soomla.Store.StoreInventory.BuyItem(purchasableItem.name);
                characterUnlocked = true;
                PlayerPrefs.SetString(KEY_PLAYER, purchasableItem.name);
                break;
            }
        }
        
        return purchasableItemsSprite[randomNumber];
    }

    public string GetLastSelectedPlayer()
    {
        string playerName = PlayerPrefs.GetString(KEY_PLAYER);
        return playerName;
    }

    public static void SelectPlayer(PlayerInfo playerInfo)
    {
        PlayerPrefs.SetString(KEY_PLAYER, playerInfo.gameObject.name);
    }

    /// <summary>
    /// Random.Range with ints excludes maxNum. With maxNum 4 and list {1,3}, only 0 or 2 can
    /// return, and the pick is then recorded.
    /// </summary>
    int UniqueRandomNumber(int maxNum, List<int> list)
    {
        int rand = Random.Range(0, maxNum);
        while (list.Contains(rand)) rand = Random.Range(0, maxNum);
        list.Add(rand);
        return rand;
    }
}

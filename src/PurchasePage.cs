using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character shop: each item shows its character, its lock and price until bought, and the
/// selected one is highlighted.
/// </summary>
public class PurchasePage : MonoBehaviour
{
    public static List<GameObject> players = new List<GameObject>();
    public GameObject[] items;

    void Awake()
    {
        players = new List<GameObject>(items);
    }

    void Start()
    {
        string selected = PlayerPurchaseManager.instance.GetLastSelectedPlayer();
        for (int i = 0; i < players.Count; i++)
        {
            PlayerInfo playerInfo = players[i].GetComponent<PlayerInfo>();
            playerInfo.SetRenderer(CharacterManager.Get(players[i].name));
            SetPlayerStatus(playerInfo, IStore.IsPurchased(players[i].name));
            // Until one is chosen, the first character is the one played.
            bool isSelected = players[i].name == selected || (selected == string.Empty && i == 0);
            playerInfo.bg.sprite = isSelected ? playerInfo.selectedSprite : playerInfo.deslectedSprite;
        }
    }

    public static void SetPlayerStatus(PlayerInfo playerInfo, bool unlocked)
    {
        playerInfo.price.SetActive(!unlocked);
        playerInfo.lockedItemImage.SetActive(!unlocked);
    }
}

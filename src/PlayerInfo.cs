/*
 * Represents one character entry on the purchase page, identified in the store by its GameObject's
 * name. Select buys the character or picks it if already owned. On success it resets the
 * background of every entry on the page and then highlights its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
    public int id;
    public Sprite selectedSprite;
    public Sprite deslectedSprite;
    public Image bg;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;

    public void SetRenderer(Character character)
    {
        // Expects itemImage to carry a SpriteRenderer.
        itemImage.GetComponent<SpriteRenderer>().sprite = character.Sprite;
    }
    /// <summary>
    /// Deselecting all first leaves exactly one highlighted background after this call; an item
    /// that could not be bought leaves the highlight where it was.
    /// </summary>
    public void Select()
    {
        if (Buy())
        {
            DeselectAll();
            bg.sprite = selectedSprite;
        }
    }

    public void DeselectAll()
    {
        // Every object in PurchasePage.players must have a PlayerInfo component.
        for (int i = 0; i < PurchasePage.players.Count; i++)
        {
            GameObject player = PurchasePage.players[i];
            PlayerInfo playerInfo = player.GetComponent<PlayerInfo>();
            
                playerInfo.bg.sprite = playerInfo.deslectedSprite;

            
        }

        

    }
    bool Buy()
    {
        // An owned character is simply stored as the selection.
        if (IStore.IsPurchased(gameObject.name))
        {
            PlayerPurchaseManager.SelectPlayer(this);
            return true;
        }
        else
        {
            // A character costs 25 of "vc". A balance of 30 buys it, while 24 shakes the screen
            // and plays the not-enough sound.
            if (IStore.GetBalance("vc") >= 25)
            {
                IStore.Buy(gameObject.name);
                PurchasePage.SetPlayerStatus(this, true);
                PlayerPurchaseManager.SelectPlayer(this);
                SoundManager.instance.PlaySound(SoundManager.instance.sound_Celebration);
                return true;
            }else
            {
                Shaker.instance.Shake();
                SoundManager.instance.PlaySound(SoundManager.instance.sound_NotEnoughRuby);
                return false;
            }
        }
    }
}

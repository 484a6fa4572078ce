/*
 * Hands out or removes the "vc" item in small steps over about 2.6 seconds rather than in one
 * store call. Each public method starts a coroutine that calls StoreInventory once per 0.01-second
 * slot and finishes with a remainder call.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class CurrencyManager : MonoBehaviour 
{   
    public static CurrencyManager instance;

    private float maxTime = 2.6f;
    private float interval = 0.01f;
    private float totalSlots = 260;
    private WaitForSeconds wait = new WaitForSeconds (0.01f);

    private void Awake()
    {
        // Keeps the first registered instance; a later one leaves it unchanged.
        instance = instance == null ? this : instance;
    }

    public void GiveVirtualCurrency(int amount)
    {
        StartCoroutine (GivingVirtualCurrency(amount));
    }

    public void TakeVirtualCurrency(int amount)
    {
        StartCoroutine (TakingVirtualCurrency(amount));
    }

    IEnumerator GivingVirtualCurrency(int amount)
    {
        // amount / 2.6 * 0.01 equals amount / 260, rounded up, so the 260 slots cover the amount.
        // For example, 1001 gives 4 per slot: 250 slots reach 1000, and slot 251 adds the last 1.
        int vcToGivePerSlot = (int)Mathf.Ceil(amount / maxTime * interval);
        int totalGiven = 0;
        for(int i = 0; i < totalSlots; i++)
        {
            if(totalGiven + vcToGivePerSlot > amount)
            {
                StoreInventory.GiveItem ("vc", amount - totalGiven);
                break;
            }
            StoreInventory.GiveItem ("vc", vcToGivePerSlot);
            totalGiven += vcToGivePerSlot;
            yield return wait;
        }
    }

    IEnumerator TakingVirtualCurrency(int amount)
    {
        // Same split as the giving coroutine, applied with TakeItem.
        int vcToTakePerSlot = (int)Mathf.Ceil(amount / maxTime * interval);
        int totalTaken = 0;
        for(int i = 0; i < totalSlots; i++)
        {
            if(totalTaken + vcToTakePerSlot > amount)
            {
                StoreInventory.TakeItem ("vc", amount - totalTaken);
                break;
            }
            StoreInventory.TakeItem ("vc", vcToTakePerSlot);
            totalTaken += vcToTakePerSlot;
            yield return wait;
        }
    }    
}

/*
 * Runs a paid fortune wheel spin. A spin costs 100 of the vc currency, turns the wheel by a
 * decaying per-frame angle, flashes the winning slice and then pays out the amount named by the
 * winning object. When the balance is too low, the spin button and a warning message swap places
 * for two seconds instead. The balance label refreshes on every store balance change.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FortuneWheel : MonoBehaviour {
   
   #region Variable Declaration...
    public Text virtualCurrency;
    public Color blinkColor;
    public GameObject wheel;
    Vector3 centerOfRotation = Vector3.zero;
    Vector3 axisOfRotation = new Vector3(0, 0, -1);
    public RectTransform spinButtonRect;
    Vector2 spinButtonHiddenPos;
    Vector2 spinButtonVisiblePos;
    public RectTransform notSufficientMsgRect;
    Vector2 notSufficientMsgHiddenPos;
    Vector2 notSufficientMsgVisiblePos;
    bool isBusy = false;
    float timeToShowMsg = 0.3f;
    float speed = 0f;
    float time = 0f;
    float percentage = 0f;
    bool isBringNeedleBackCalled = false;
    /// <summary>
    /// Blocks a second spin; set in SpinStart and cleared only after the win blinking ends.
    /// </summary>
    bool isFortuneWheelSpinning = false;
   
   #endregion...

   #region StandardMethod...
    // Use this for initialization
	void Start() {
        UpdateBalance();
        // The two widgets trade x positions: the message moves to the button's starting x and the
        // button to the message's starting x, each keeping its own y.
        notSufficientMsgHiddenPos = notSufficientMsgRect.anchoredPosition;
        spinButtonVisiblePos = spinButtonRect.anchoredPosition;
        notSufficientMsgVisiblePos = new Vector2(spinButtonVisiblePos.x, notSufficientMsgRect.anchoredPosition.y);
        spinButtonHiddenPos = new Vector2(notSufficientMsgHiddenPos.x, spinButtonRect.anchoredPosition.y);
	}
	
    void OnEnable() {
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
    }
    
    void OnDisable() {
        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
        CancelInvoke();
        SoundManager.instance.StopSound(SoundManager.instance.sound_spin_running);
    }
   #endregion...    
   
   #region CustomMethod...
    public void onCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded) {
        UpdateBalance();
    }
  
    public void UpdateBalance() {
        virtualCurrency.text = IStore.GetBalance("vc").ToString();
    }

    public void SpinStart() {
        if(IStore.GetBalance("vc") >= 100) {
            if(isFortuneWheelSpinning == false) {
                isFortuneWheelSpinning = true;
                com.ralvetro.services.Analytics.AnalyticsService.Report("Fortune_Wheel_Played");
                CurrencyManager.instance.TakeVirtualCurrency(100);
                YouWin.instance.EndYouWin();
                Niddle.instance.TakeNeedleForward();
                StartCoroutine(Spining());
                SoundManager.instance.PlaySound(SoundManager.instance.sound_spin_running);
            }
        } else {
            // isBusy stays set through the two second display and the 0.3 second hide, so taps
            // during that time do nothing.
            if(!isBusy) {
                isBusy = true;
                Shaker.instance.Shake();
                Show();
                SoundManager.instance.PlaySound(SoundManager.instance.sound_NotEnoughRuby);
            }
        }
    }
    
    private void Show() {
        Helper.MoveTo(notSufficientMsgRect, notSufficientMsgHiddenPos, notSufficientMsgVisiblePos, timeToShowMsg, null);
        Helper.MoveTo(spinButtonRect, spinButtonVisiblePos, spinButtonHiddenPos, timeToShowMsg, null);
        Invoke("Hide", 2f);
    }
    
    private void Hide() {
        Helper.MoveTo(spinButtonRect, spinButtonHiddenPos, spinButtonVisiblePos, timeToShowMsg, null);
        Helper.MoveTo(notSufficientMsgRect, notSufficientMsgVisiblePos, notSufficientMsgHiddenPos, timeToShowMsg, () => {
            isBusy = false;
        });
    }

    IEnumerator Spining() {
        // amount is the degrees turned per frame, and each frame it loses amount * decrease *
        // deltaTime, so at 60 fps a start of 45 drops to about 44.3 after the first frame.
        // decrease drifts from 0.95 to its 0.85 floor within 0.4 seconds, and the loop ends once
        // the step is 0.1 degrees or less.
        float amount = UnityEngine.Random.Range(40f, 50f);
        float selectedAmount = amount;
        float decrease = 0.95f;
        while(amount > 0.1f) {
            amount -= (amount * decrease * Time.deltaTime);
            decrease -= (0.25f * Time.deltaTime);
            decrease = Mathf.Clamp(decrease, 0.85f, 0.95f);
            // Once the step is below half its starting value the needle is brought back, and
            // isBringNeedleBackCalled limits that to once per spin.
            if(amount < (selectedAmount / 2f)) { CheckToActivateNeedle(); }
            wheel.transform.RotateAround(centerOfRotation, axisOfRotation, amount);
            yield return null;
        }
        SpinEnd();
    }
    
    void CheckToActivateNeedle() {
        if(!isBringNeedleBackCalled) {
            isBringNeedleBackCalled = true;
            Niddle.instance.BringNeedleBack();
        }
    }

    void SpinEnd() {
        Niddle.niddleResponsive = false;
        // Resetting the flag here lets the next spin bring the needle back again.
        isBringNeedleBackCalled = false;
        Blink();
        SoundManager.instance.PlaySound(SoundManager.instance.sound_spin_stop);
    }
    
    void Blink() {
        // Expects the winning object to have a child named CircleSlice with a SpriteRenderer.
        SpriteRenderer rend = Niddle.winGameObject.transform.FindChild("CircleSlice").GetComponent<SpriteRenderer>();
        Color original = rend.color;
        StartCoroutine(Blinking(rend, original, blinkColor));
    }
    
    IEnumerator Blinking(SpriteRenderer rend, Color start, Color end) {
        // Three flashes of 0.2 seconds on and 0.2 seconds off, 1.2 seconds in all, before the win
        // is shown and paid.
        for(int i = 0; i < 3; i++) {
            rend.color = end;
            yield return Wait.WAIT_FOR_POINT_TWO_SECOND;
            rend.color = start;
            yield return Wait.WAIT_FOR_POINT_TWO_SECOND;
        }
        isFortuneWheelSpinning = false;
        YouWin.instance.BeginYouWin(Niddle.winGameObject.name);
        GiveWinAmount(Niddle.winGameObject.name);
    }

    void GiveWinAmount(string amountName) { 
        // The winning object's name must parse as an integer, so a slice named 250 pays 250; any
        // other name makes int.Parse throw.
        int amount = int.Parse(amountName);
        CurrencyManager.instance.GiveVirtualCurrency(amount);
        com.ralvetro.services.Analytics.AnalyticsService.ReportFortuneWheelWon(amount);
        SoundManager.instance.PlaySound(SoundManager.instance.sound_spin_youWin);
    }
   #endregion...	
}

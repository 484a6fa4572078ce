/*
 * Shows and pays out in-game currency rewards from one scene object: a one-time gift after enough
 * games played, a gift that repeats every six hours, a gift for watching a rewarded video, and a
 * random character bought with currency. Start refreshes the balance label and runs
 * GiveIncentiveOffers, which hides everything and then lets each Offer method switch its own
 * button on. UI buttons call the public Give methods, which pay out, swap the offer button for its
 * success button and play an effect with a sound. While the object is enabled, the balance label
 * follows store balance events and the video offer is rechecked every few seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IncentiveService : MonoBehaviour {

    /// <summary>
    /// Awake sets this only for the first instance; a later copy leaves it unchanged but is not
    /// destroyed.
    /// </summary>
    public static IncentiveService instance;

    const string KEY_FIRST_TIME_RUBY = "keyFirstTimeRubyOffer";
    const string KEY_DAILY_OFFER_TIME = "keyDailyOfferTime";
    /// <summary>
    /// Games played on the "Default" stat before the one-time gift shows: a player with 2 games
    /// sees nothing, and one with 3 sees the button.
    /// </summary>
    const int FIRST_TIME_FREE_RUBY_AFTER_GAME = 3;
    /// <summary>
    /// Minimum gap between daily gifts, counted from the first check or from the last claim.
    /// </summary>
    const int HOURS_TO_SHOW_DAILY_OFFER = 6;

    public ParticleSystem starParticle;
    public ParticleSystem starParticleCharacter;
    public ParticleSystem starParticleRubyForVideo;

    // For instant purchase offer
    public GameObject firstTimeFreeRubyButton;
    public GameObject firstTimeFreeRubySuccessButton;

    public GameObject dailyRubyOfferButton;
    public GameObject dailyRubyOfferSuccessButton;

    // For Video Ruby
    public GameObject rubyForVideoButton;
    public GameObject rubyForVideoSuccessButton;

    // For Character Purchase
    public GameObject characterPurchaseButton;
    public GameObject characterPurchaseSuccessButton;
    public Image unlockedCharacterImage;

    public Text UIRubyCount;

    void OnEnable() {
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;

        // The first recheck comes after 1 second and then one every 3 seconds, because the video
        // offer depends on ad availability, which can change at any time.
        InvokeRepeating("CheckToShowOfferRealTime", 1f, 3f);
    }

    void OnDisable() {
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;

        // Stops the repeating video-offer check while the object is disabled; OnEnable starts it
        // again.
        CancelInvoke();
    }

    void onCurrencyBalanceChanged(Soomla.Store.VirtualCurrency vc, int a, int b) {
        // The event arguments are ignored; the label rereads the store's "vc" balance so it shows
        // the whole current total.
        UIRubyCount.text = IStore.GetBalance("vc").ToString();
    }

    void Awake() {
        instance = instance == null ? this : instance;
    }

    void Start() {
        UIRubyCount.text = IStore.GetBalance("vc").ToString();

        GiveIncentiveOffers();
    }

    void GiveIncentiveOffers() {
        // Hiding first lets the first-time and daily offers only ever switch their buttons on.
        HideAllIncentives();

        OfferFirstTimeRuby();

        OfferDailyRuby();

        OfferRubyForVideo();

        OfferCharacterPurchase();
    }

    /// <summary>
    /// We realtime check to check Ruby for video, 
    /// since it's dependent onto video availability which is determined also by external factor.
    /// </summary>
    void CheckToShowOfferRealTime() {
        OfferRubyForVideo();
    }

    // GIVING ------------------------------------------------------------------------------
    void HideAllIncentives() {
        starParticle.Stop();
        firstTimeFreeRubyButton.SetActive(false);
        firstTimeFreeRubySuccessButton.SetActive(false);
        dailyRubyOfferButton.SetActive(false);
        dailyRubyOfferSuccessButton.SetActive(false);
        rubyForVideoButton.SetActive(false);
        rubyForVideoSuccessButton.SetActive(false);
        characterPurchaseButton.SetActive(false);
        characterPurchaseSuccessButton.SetActive(false);
    }

    // First Time Free Ruby ------------------------------------------------------------------------
    void OfferFirstTimeRuby() {
        if (IsToOfferFirstTimeRuby()) {
            firstTimeFreeRubyButton.SetActive(true);
        }
    }

    bool IsToOfferFirstTimeRuby() {
        // The key is written only by GiveFirstTimeFreeRuby, so once the gift is claimed the offer
        // never returns.
        if (PlayerPrefs.HasKey(KEY_FIRST_TIME_RUBY)) {
            return false;
        }

        // Count from game played.
        if (Stats.GetGamePlayed("Default") >= FIRST_TIME_FREE_RUBY_AFTER_GAME) {
            return true;
        }

        return false;
    }

    public void GiveFirstTimeFreeRuby() {
        // The flag is stored before paying out, so the next GiveIncentiveOffers will not show the
        // button again.
        PlayerPrefs.SetInt(KEY_FIRST_TIME_RUBY, 1);
        CurrencyManager.instance.GiveVirtualCurrency(80);

        // Change sprite for feedback.
        firstTimeFreeRubyButton.SetActive(false);
        firstTimeFreeRubySuccessButton.SetActive(true);

        PlayParticleSystem(starParticle);
    }

    // Daily Ruby ----------------------------------------------------------------------
    void OfferDailyRuby() {
        if (IsToShowDailyRubyOffer()) {
            dailyRubyOfferButton.SetActive(true);
        }
    }

    bool IsToShowDailyRubyOffer() {
        string timeString = PlayerPrefs.GetString(KEY_DAILY_OFFER_TIME);

        // With no stored time, this first check only starts the six-hour clock and returns false,
        // so a new player waits six hours for the first daily offer.
        if (timeString == string.Empty) {
            SaveCurrentTime(KEY_DAILY_OFFER_TIME);
        } else {
            System.DateTime previousTime = GetTime(timeString);
            System.DateTime currentTime = DateTime.Now;

            // Example: saved at 08:00 and checked at 14:00 gives 6.0 hours and shows the offer,
            // while a check at 13:59 gives about 5.98 and does not. A clock set back gives a
            // negative span and no offer.
            TimeSpan span = currentTime - previousTime;
            
            if (span.TotalHours >= HOURS_TO_SHOW_DAILY_OFFER) {
                return true;
            }
        }

        return false;
    }

    void SaveCurrentTime(string key) {
        DateTime currentTime = DateTime.Now;
        // Stores local time as six unpadded numbers joined by underscores, year first; seconds are
        // the finest unit, so milliseconds are lost. GetTime reads exactly this layout back.
        string timeString = currentTime.Year + "_" +
                            currentTime.Month + "_" +
                            currentTime.Day + "_" +
                            currentTime.Hour + "_" +
                            currentTime.Minute + "_" +
                            currentTime.Second;
        
        PlayerPrefs.SetString(key, timeString);
    }

    System.DateTime GetTime(string timeString) {
        string[] timeSplitted = timeString.Split('_');

        // The parts must come in SaveCurrentTime's order; int.Parse throws if a stored part is not
        // a number, and a string with fewer than six parts throws on indexing.
        return new DateTime(int.Parse(timeSplitted[0]),
                            int.Parse(timeSplitted[1]),
                            int.Parse(timeSplitted[2]),
                            int.Parse(timeSplitted[3]),
                            int.Parse(timeSplitted[4]),
                            int.Parse(timeSplitted[5]));
    }

    public void GiveDailyFreeRuby() {
        CurrencyManager.instance.GiveVirtualCurrency(25);

        // Restarting the clock at claim time makes the next daily offer due six hours after this
        // one.
        SaveCurrentTime(KEY_DAILY_OFFER_TIME);

        dailyRubyOfferButton.SetActive(false);
        dailyRubyOfferSuccessButton.SetActive(true);

        PlayParticleSystem(starParticle);
    }

    // Ruby For Video -------------------------------------------------------------------
    void OfferRubyForVideo() {
        if (IsToOfferRubyForVideo()) {
            rubyForVideoButton.SetActive(true);
        } else {
            // Unlike the first-time and daily offers, this one is also switched off, because the
            // repeating check calls it while the button may already be showing.
            rubyForVideoButton.SetActive(false);
        }
    }

    public void ShowVideoForRuby() {
        // Hidden at once so the button cannot be tapped again while the video is shown.
        rubyForVideoButton.SetActive(false);
        // The reward comes only once the video has been watched to its end.
        AdManager.Show(AdType.RewardVideo, VideoType.INCENTIVE_BONUS, GiveRubyForVideo);
    }

    public void GiveRubyForVideo() {
        rubyForVideoButton.SetActive(false);
        rubyForVideoSuccessButton.SetActive(true);
        PlayParticleSystem(starParticleRubyForVideo);
        CurrencyManager.instance.GiveVirtualCurrency(25);
    }

    bool IsToOfferRubyForVideo() {
        // There is no video offer once the ".adremove" item is owned, even if a video is
        // available.
        return AdManager.IsAvailableRewardVideo() && !IStore.IsPurchased(".adremove");
    }

    void PlayParticleSystem(ParticleSystem ps) {
        // Reset and play.
        ps.Stop();
        ps.Play();

        SoundManager.instance.PlaySound(SoundManager.instance.sound_Celebration);
    }

    // CHARACTER PURCHASE------------------------------------------------------------------------ ---
    void OfferCharacterPurchase() {
        if (IsToOfferCharacterPurchase()) {
            characterPurchaseButton.SetActive(true);
        } else {
            characterPurchaseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Compares the "vc" balance with 25 (a balance of 25 passes, 24 fails) and does not change the
    /// balance itself; the unlock and the sprite it returns come from PlayerPurchaseManager.
    /// </summary>
    public void GiveRandomCharacter() {
        // Determine if there's enough ruby.
        if (IStore.GetBalance("vc") >= 25) {
            // Consume the ruby and player will get new character offer
            unlockedCharacterImage.sprite = PlayerPurchaseManager.instance.UnlockRandomCharacter();

            // Disable needless buttons.
            characterPurchaseButton.SetActive(false);

            characterPurchaseSuccessButton.SetActive(true);

            PlayParticleSystem(starParticleCharacter);
        } else {
            // Disable the button so that it won't happen again.
            characterPurchaseButton.SetActive(false);

            // Show shaking window message that player disn't have enough ruby.
            Shaker.instance.Shake();

            SoundManager.instance.PlaySound(SoundManager.instance.sound_NotEnoughRuby);
        }
    }

    bool IsToOfferCharacterPurchase() {
        // PlayerPurchaseManager alone decides whether the character offer shows; the balance check
        // in GiveRandomCharacter happens only when the button is tapped.
        return PlayerPurchaseManager.instance.IsToShowCharacter();
    }
}

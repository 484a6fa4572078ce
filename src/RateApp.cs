/*
 * Asks for a store rating once the Default stats world counts at least 30 games and keyRate is not
 * yet saved; asking or rating saves the key.
 */
using UnityEngine;

public class RateApp : MonoBehaviour {

    #region Variable Declaration...
    public static RateApp instance;
    private const string KEY_RATE = "keyRate"; 
    /// <summary>
    /// Static rather than const, so it can be changed at runtime.
    /// </summary>
    public static int NUMBER_OF_GAME_TO_SHOW_RATE = 30;
    public const string ANDROID_RATE_LINK = "https://play.google.com/store/apps/details?id=com.ralvetro.mines";
	public const string IOS_RATE_LINK = "https://itunes.apple.com/us/app/mineboom/id1138777594";
    public static bool isNeedToShow; 
    #endregion...

    #region Standard Method...
    void Awake() {
        instance = instance == null ? this : instance;
    }
    #endregion...

    #region Custom Method...
    public void CheckToAskForRating() {
        if(IsRateTime()) {
            com.ralvetro.services.Analytics.AnalyticsService.Report("Rate_Offered");
            AskToRateApp();
        }
    }

    public bool IsRateTime() {
        // With 29 games played this returns false; from 30 on it returns true until keyRate is
        // saved.
        int gamesPlayed = Stats.GetGamePlayed("Default");
        if(gamesPlayed >= NUMBER_OF_GAME_TO_SHOW_RATE && !PlayerPrefs.HasKey(KEY_RATE)) {
            return true;
        }
        return false;
    }
    
    public void AskToRateApp() {
        // The key is saved before the popup opens, so the prompt is not offered again even if the
        // player closes it.
        PlayerPrefs.SetInt(KEY_RATE, 1); 
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.rate)), Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.enjoying_the_game)), Notification.TYPE.RATE);
    }
    
    public static void Rate() {
        com.ralvetro.services.Analytics.AnalyticsService.Report("Rated");
        PlayerPrefs.SetInt(KEY_RATE, 1);
        Application.OpenURL(ANDROID_RATE_LINK);
    } 
    #endregion...
}

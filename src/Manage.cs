/*
 * Drives the game session: starting a run, ending it, video revival, and pause and resume.
 * GameOver reports the score and then sends the player to the menu through at most one popup, in
 * the order push notification, great score share, rating, and only when none applies hands over to
 * the full-screen ad logic.
 */
using UnityEngine;
using System;

public class Manage : MonoBehaviour {
    
	#region Variable Declaration...
    public static Manage instance;
    /// <summary>
    /// Both events start as empty delegates, so they can be invoked without checking for
    /// subscribers.
    /// </summary>
    public static Action OnGameOver = delegate { };
    public static Action OnGameStart = delegate { };
    private const string KEY_TUTORIAL = "key_tutorial"; 
    bool isToPause = true;

    #endregion... 
    
    #region Standard Method...
    void Awake() {
        instance = instance == null ? this : instance;
    }
    #endregion...

    #region Custom Method...
    public void GameStart() {
        // A start with no saved tutorial key goes to the tutorial and returns before OnGameStart
        // fires or the score is reset; the key is saved first, so the next start plays normally.
        if(!PlayerPrefs.HasKey(KEY_TUTORIAL)) {
            PlayerPrefs.SetInt(KEY_TUTORIAL, 1);
            Navigation.instance.LoadLevel(Navigation.LEVEL.TUTORIAL);
            return;
        }
        OnGameStart();
        Navigation.instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
        ScoreManager.ResetData();
        GlobalData.isInGamePlay = true;
        com.ralvetro.services.Analytics.AnalyticsService.ReportPlayWithCharacter(PlayerPurchaseManager.instance.GetLastSelectedPlayer());
    }

    public void GameOver() {
        OnGameOver();
        GlobalData.isInGamePlay = false;
        Stats.UpdateStats(ScoreManager.score, Time.timeSinceLevelLoad, world : "Default");
        com.ralvetro.services.Analytics.AnalyticsService.ReportScore(ScoreManager.score);
        LeaderboardService.ReportScore();
        FBActionHandler.Instance.SendScore(ScoreManager.score);
        // Each popup branch loads the menu and returns, which skips the full-screen ad at the end;
        // this branch converts the expert revival without the pending video check made in the
        // other two.
        if(com.ralvetro.services.PushNotificationService.PushNotificationHandler.isPushNotificationPending) {
            if(AdExpert.instance.WillOfferExpertRevival()) {
                AdExpert.instance.ConvertExpertRevivalToPeriodic();
            }
            Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
            return;
        } else if(GreatScoreShare.IsToShowGreatScorePopUp()) {
            if(AdExpert.instance.WillOfferExpertRevival() && !AdExpert.isVideoAdPending) {
                AdExpert.instance.ConvertExpertRevivalToPeriodic();
            }
            GreatScoreShare.ShowWowPanda();
            Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
            return;
        } else if(RateApp.instance.IsRateTime()) {
            // Before rating, a pending periodic video revival is also dropped.
            if(AdExpert.IsPeriodicVideoRevivalPending) {
                AdExpert.IsPeriodicVideoRevivalPending = false;
            }
            if(AdExpert.instance.WillOfferExpertRevival() && !AdExpert.isVideoAdPending) {
                AdExpert.instance.ConvertExpertRevivalToPeriodic();
            }
            RateApp.instance.AskToRateApp();
            Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
            return;
        }
        AdExpert.instance.ShowFullScreenAdIfAppropriate();
    }
    
    public void RevivalByVideo() {
        if(AdExpert.debug)
            Debug.Log("Mines - Revival by Video Taken");
        // Revival reloads the gameplay scene rather than resuming it, so the revived run is marked
        // by these static flags and the saved keyRevivalGame value.
        AdExpert.alreadyInRevival = true;
        AdExpert.isVideoAdPending = true;
        PlayerPrefs.SetInt("keyRevivalGame", 1); 
        Navigation.instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
    }
    
    public void Pause() {
        // Pause itself leaves Time.timeScale alone; Resume sets it back to 1, and Navigation only
        // reacts to Escape while it is 1.
        Notification.Notify.HideProgressBar();
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.paused)), Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.resume_game)), Notification.TYPE.PAUSE);
        GlobalData.isInPause = true;
    }
    
    public void Resume() {
        Time.timeScale = 1;
        GlobalData.isInPause = false;
    }
    #endregion...
    
}

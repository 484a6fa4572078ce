/*
 * Drives the game through the World helpers and then checks the loaded scene, the text dump of the
 * screen, static game state and the recorded analytics, ad, sound and social calls. Each test
 * starts with Boot, sends commands through Do, which runs them in order, and uses Until to step
 * frames until a condition holds. The tests follow a round from the menu to a mine, then the
 * shield, revival, pause, the back key, the end-of-game popups and scene loads.
 */
using System.Linq;
using com.ralvetro.services.Analytics;
using UnityEngine;
using Xunit;

/// <summary>The round itself, its end, and the popups and scene loads around it.</summary>
public class GameTests : World
{
    [Fact]
    public void StartShowsTheMenu()
    {
        // Boot marks the tutorial as seen by default, so the app opens on the menu.
        Boot();
        Assert.Equal("Menu", Scene);
        Assert.Contains("Canvas/purchase: PURCHASE", Screen);
        Assert.Contains("IncentiveService/StarCount: 0", Screen);
    }

    [Fact]
    public void ARoundBouncesTheBallOnTheRingAndCounts()
    {
        Boot();
        Do("click Manage GameStart", "wait 2");
        Assert.Equal("GamePlay", Scene);
        // Only a lower bound is checked, because the number of bounces in two seconds is not
        // fixed.
        Assert.True(ScoreManager.score >= 2);
        Assert.Contains("Game/Score: " + ScoreManager.score, Screen);
    }

    [Fact]
    public void TheFirstGameOpensTheTutorial()
    {
        // Without the key_tutorial pref, the first start goes to the Tutorial scene instead of
        // GamePlay.
        Boot(tutorialSeen: false);
        Do("click Manage GameStart", "wait 1");
        Assert.Equal("Tutorial", Scene);
        // After two back presses and a new start, the game goes straight to GamePlay, so the
        // tutorial is not forced a second time.
        Do("back", "back", "wait 1", "click Manage GameStart", "wait 1");
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void AMineEndsTheGameCountsItAndGoesBackToTheMenu()
    {
        Boot();
        Do("click Manage GameStart", "wait 1");
        // With the default 30 seconds, Until steps at most 30 × 60 = 1800 frames before it fails.
        Until(() => Scene == "Menu");
        // The round ends on a mine without any input. That one finished game is counted once under
        // "Default", and the same score becomes the best score, a "Score" analytics event and the
        // leaderboard entry.
        Assert.Equal(1, Stats.GetGamePlayed("Default"));
        Assert.True(ScoreManager.score > 0);
        Assert.Equal(ScoreManager.score, Stats.GetBestScore("Default"));
        Assert.Contains("Score " + ScoreManager.score, AnalyticsService.Events);
        Assert.Equal(ScoreManager.score, Social.BestScores[LeaderboardService.LEADERBOARD_ID]);
    }

    [Fact]
    public void TheShieldAbsorbsTheMineThatWouldEndTheGame()
    {
        Boot();
        Do("click Manage GameStart", "wait 1");
        Until(() => Engine.Find("Ball").Count == 0);
        float hit = Time.timeSinceLevelLoad;
        Until(() => Scene == "Menu");
        // The end-of-game popup must be closed before restarting, so the second round's level time
        // starts from zero again.
        Do("click Notification ClosePopUp", "wait 1", "click Manage GameStart", "wait 1");
        // The shield goes up 0.3 seconds before the saved hit time, so it is active when the same
        // mine arrives.
        Until(() => Time.timeSinceLevelLoad > hit - 0.3f);
        Do("click ShieldManager ActivateShield");
        Assert.Equal(1, SoundManager.instance.sound_ShieldGet.timesPlayed);
        // 0.6 seconds after the hit, the ball must still exist, the shield must be used up and
        // removed, the blast sound must have played once and collisions must be on again.
        Until(() => Time.timeSinceLevelLoad > hit + 0.6f);
        Assert.Single(Engine.Find("Ball"));
        Assert.False(ShieldManager.isShieldActive);
        Assert.Empty(Engine.Find("Shield"));
        Assert.Equal(1, SoundManager.instance.sound_ShieldBlast.timesPlayed);
        Assert.True(GlobalData.canCollide);
    }

    [Fact]
    public void ARevivalByVideoGoesOnOnceAGame()
    {
        // A finished game with score 1000 is recorded first. With that history, the end of the
        // round opens the GAME OVER popup instead of going straight to the menu.
        Stats.UpdateStats(1000, 0, "Default");
        Boot();
        Do("click Manage GameStart");
        Until(() => Notification.Notify.isOpened);
        Assert.Contains("PopUp/Title: GAME OVER", Screen);
        // The score at death is saved to show that the revived round continues from it and not
        // from zero.
        int score = ScoreManager.score;
        Do("click Notification Submit");
        Until(() => AdManager.Shown.Contains("RewardVideo REVIVAL"));
        Assert.Equal("GamePlay", Scene);
        Do("wait 0.1");
        Assert.Contains("Game/Score: " + score, Screen);
        // The revived round plays to its end, and an interstitial is shown on the way back to the
        // menu.
        Until(() => Scene == "Menu");
        Assert.Contains("Interstitial", AdManager.Shown);
        // A new game offers revival again, so the once-per-game limit resets with each game.
        Do("click Manage GameStart");
        Until(() => Notification.Notify.isOpened);
        Assert.Contains("PopUp/Title: GAME OVER", Screen);
    }

    [Fact]
    public void TheRevivalOfferClosesAfterFiveSecondsToTheMenu()
    {
        Stats.UpdateStats(1000, 0, "Default");
        Boot();
        Do("click Manage GameStart");
        Until(() => Notification.Notify.isOpened);
        // GamePlay is still loaded at 4.5 seconds and the menu is loaded by 6.5, which brackets
        // the five-second timeout.
        Do("wait 4.5");
        Assert.Equal("GamePlay", Scene);
        Do("wait 2");
        Assert.Equal("Menu", Scene);
        Assert.False(Notification.Notify.isOpened);
    }

    [Fact]
    public void PauseStopsTheGameUntilResumed()
    {
        Boot();
        Do("click Manage GameStart", "wait 1", "pause", "resume");
        Assert.Contains("PopUp/Title: PAUSED", Screen);
        // While the pause popup is up, the ball must not move during one second of waiting.
        Vector3 ball = Engine.Find("Ball")[0].transform.position;
        Do("wait 1");
        Assert.Equal(ball, Engine.Find("Ball")[0].transform.position);
        // Submit on the pause popup resumes the game: the time scale returns to 1, the ball moves
        // and the popup closes.
        Do("click Notification Submit", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(ball, Engine.Find("Ball")[0].transform.position);
        Assert.False(Notification.Notify.isOpened);
    }

    [Fact]
    public void TheBackKeyInGameplayPauses()
    {
        Boot();
        // The first back press in gameplay sets the time scale to 0. The second restores it to 1
        // and stays in GamePlay.
        Do("click Manage GameStart", "wait 1", "back");
        Assert.Equal(0f, Time.timeScale);
        Do("back", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void TheBackKeyOnTheMenuAsksToExit()
    {
        Boot();
        // On the menu, back opens the Exit popup, and its Submit quits the application.
        Do("back", "wait 1");
        Assert.Contains("PopUp/Title: Exit", Screen);
        Do("click Notification Submit", "wait 1");
        Assert.True(UnityEngine.Application.HasQuit);
    }

    [Fact]
    public void TheBackKeyClosesTheTopOverlayFirst()
    {
        Boot();
        // Four overlays are stacked here. Each back press closes one of them, in this order: the
        // push notification popup, the featured ad, the side menu, then the Notification popup.
        // Only a back press with nothing open reaches the Exit prompt.
        com.ralvetro.services.PushNotificationService.PushNotification.Arrive("news");
        FeaturedAdUi.Show(0, true, 1f, null);
        Do("click RateApp AskToRateApp", "click MoreMenuSlider ShowMoreMenu", "wait 0.5", "back");
        Assert.False(com.ralvetro.services.PushNotificationService.PushNotification.isNotificationPopUpOpen);
        Assert.True(FeaturedAdUi.isOpen);
        Do("back");
        Assert.False(FeaturedAdUi.isOpen);
        Do("back", "wait 0.5");
        Assert.False(MoreMenuSlider.isMoreMenuOpen);
        Assert.True(Notification.Notify.isOpened);
        Do("back", "wait 0.5");
        Assert.False(Notification.Notify.isOpened);
        Do("back", "wait 0.5");
        Assert.Contains("PopUp/Title: Exit", Screen);
    }

    [Fact]
    public void AGreatScoreOffersToShareIt()
    {
        // No stats are seeded, so the first score is a new best. Submit records Score_Shared,
        // sends exactly one Graph post containing the formatted score, and the popup is no longer
        // due.
        Boot();
        Do("click Manage GameStart");
        Until(() => Scene == "Menu" && Notification.Notify.isOpened);
        Assert.Contains("PopUp/Title: CONGRATULATION!", Screen);
        Do("click Notification Submit", "wait 1");
        Assert.Contains("Score_Shared", AnalyticsService.Events);
        Assert.Contains(string.Format(Messages.just_managed_a_score, ScoreManager.score), Facebook.Unity.GraphServer.Sent.Single());
        Assert.False(GreatScoreShare.IsToShowGreatScorePopUp());
    }

    [Fact]
    public void TheRatePromptComesOnceAfterThirtyGames()
    {
        // Twenty-nine earlier games plus this round make thirty, which brings up RATE. Accepting
        // opens the Android rate link and ends the rate prompts.
        for (int i = 0; i < 29; i++) Stats.UpdateStats(1000, 0, "Default");
        Boot();
        Do("click Manage GameStart");
        Until(() => Scene == "Menu" && Notification.Notify.isOpened);
        Assert.Contains("PopUp/Title: RATE", Screen);
        Do("click Notification Submit", "wait 1");
        Assert.Contains(RateApp.ANDROID_RATE_LINK, UnityEngine.Application.OpenedURLs);
        Assert.False(RateApp.instance.IsRateTime());
    }

    [Fact]
    public void ASceneLoadFadesOutAndInAndTakesOneLoadAtATime()
    {
        Boot();
        UnityEngine.UI.Image panel = Get<UnityEngine.UI.Image>("LoadingPanel");
        // Two loads are requested back to back and only the first, STATS, is carried out. The
        // panel's alpha is above 0 while fading out, exactly 1 at the scene switch and 0 again
        // within 0.3 seconds.
        Do("wait 0.5", "click Navigation LoadLevel STATS", "click Navigation LoadLevel PURCHASE");
        Assert.True(panel.color.a > 0);
        Until(() => Scene != "Menu");
        Assert.Equal("Stats", Scene);
        Assert.Equal(1f, panel.color.a);
        Do("wait 0.3");
        Assert.Equal(0f, panel.color.a);
        Assert.Contains("Canvas/stats: STATS", Screen);
    }

    [Fact]
    public void TheSubmitOfAFailedRevivalGoesToTheMenu()
    {
        Boot();
        // Submit on an ERROR_REVIVAL popup returns to the menu even when it is opened from the
        // Stats scene.
        Do("click Navigation LoadLevel STATS", "wait 1");
        Notification.Notify.OpenPopUp("x", "y", Notification.TYPE.ERROR_REVIVAL);
        Do("click Notification Submit", "wait 1");
        Assert.Equal("Menu", Scene);
    }
}

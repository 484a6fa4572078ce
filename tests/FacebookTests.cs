/*
 * Drives the game end to end through its Facebook features. Most tests start with LogIn, then pass
 * Do a sequence of text commands (clicks on named objects and methods, waits, back, offline on).
 * They then check the Screen text, the Stars count, what GraphServer.Sent recorded, or the login
 * flags on FacebookManager and FacebookUIManager.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>Login, the friends leaderboard, gifts, challenges, invites, the fight, and the Graph offline.</summary>
public class FacebookTests : World
{
    /// <summary>
    /// The expected board has four friends ranked by score, with the player second at 30; Lena's
    /// row ends at her name, so any score line after it still matches.
    /// </summary>
    const string BOARD = "Row(Clone)/Rank: 1\n  Row(Clone)/Name: Maria\n  Row(Clone)/Score: Score    42\n"
        + "  Row(Clone)/Rank: 2\n  Row(Clone)/Name: You\n  Row(Clone)/Score: Score    30\n"
        + "  Row(Clone)/Rank: 3\n  Row(Clone)/Name: Tom\n  Row(Clone)/Score: Score    17\n"
        + "  Row(Clone)/Rank: 4\n  Row(Clone)/Name: Lena\n";

    /// <summary>
    /// Boots the game, clicks FBLogin and waits one second, the shared start of most tests.
    /// </summary>
    static void LogIn()
    {
        Boot();
        Do("click FBActionHandler FBLogin", "wait 1");
    }

    [Fact]
    public void LoggingInShowsTheLeaderboardAndLoggingOutHidesIt()
    {
        LogIn();
        Assert.True(FacebookManager.Instance.IsLoggedIn);
        Assert.Contains(BOARD, Screen);
        Assert.DoesNotContain("FacebookButton/connect", Screen);
        // Row(Clone)#2 is the second row, which in BOARD is the player's own row.
        Do("click Row(Clone)#2 Logout", "wait 1");
        Assert.False(FacebookManager.Instance.IsLoggedIn);
        Assert.DoesNotContain("Row(Clone)", Screen);
        Assert.Contains("FacebookButton/connect: CONNECT", Screen);
    }

    [Fact]
    public void TheLoginIsKeptForTheNextStart()
    {
        // A fresh file name means Load finds no file and starts from empty prefs; the file is
        // deleted at the end.
        string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        PlayerPrefs.Load(prefs);
        LogIn();
        PlayerPrefs.Save();
        Engine.Reset(typeof(Manage).Assembly, typeof(Host).Assembly);
        GraphServer.Load(GRAPH);
        // The prefs are reloaded from the same file before Boot, so the second start sees only
        // what Save wrote.
        PlayerPrefs.Load(prefs);
        Engine.Output = System.IO.TextWriter.Null;
        Boot();
        Do("wait 1");
        Assert.True(FacebookManager.Instance.IsLoggedIn);
        Assert.Contains(BOARD, Screen);
        System.IO.File.Delete(prefs);
    }

    [Fact]
    public void TheLeaderboardIsHiddenOutsideTheMenu()
    {
        LogIn();
        Do("click Navigation LoadLevel STATS", "wait 1");
        Assert.DoesNotContain("Row(Clone)", Screen);
        Do("back", "wait 1");
        Assert.Contains(BOARD, Screen);
    }

    [Fact]
    public void APendingGiftGivesTwentyFiveStarsAndItsNotice()
    {
        LogIn();
        Assert.Equal(25, Stars);
        Assert.Contains("GiftPanel/Sender: Maria\n  GiftPanel/Count: +25", Screen);
        Do("click FBActionHandler GetRequests", "wait 1");
        // The count stays at 25 after GetRequests, so a request already claimed at login is not
        // paid twice.
        Assert.Equal(25, Stars);
    }

    [Fact]
    public void EachPendingRequestGivesTwentyFive()
    {
        // Adds a second gift request ahead of the first: two requests at 25 each give 50.
        GraphServer.Load(GRAPH.Replace("\"apprequests\": [ {", "\"apprequests\": [ { \"id\": \"6\", \"from\": \"3\", \"message\": \"more\", \"object\": { \"id\": \"8\", \"type\": \"gift\" } }, {"));
        LogIn();
        Assert.Equal(50, Stars);
    }

    [Fact]
    public void AGiftAChallengeAndAnInviteAreSent()
    {
        LogIn();
        Do("click Row(Clone)#1 SendGiftToThisUser", "wait 3", "click Row(Clone)#3 ChallengeThisUser", "click FBActionHandler Challenges", "click Row(Clone)#2 SendInvites");
        // Login gave 25 stars and the gift took them all, which leaves 0.
        Assert.Equal(0, Stars);
        Assert.Equal(new[] { "send to 2 (gift_stars)", "turn to 3 (fight_challenge)", "turn to 2,3,4 (fight_challenge)", "invite to 9" },
            GraphServer.Sent.Select(sent => sent.Substring(0, sent.IndexOf(':'))));
        // With 0 stars a second gift sends nothing: the count stays at 4 and the not-enough sound
        // plays once.
        Do("click Row(Clone)#1 SendGiftToThisUser");
        Assert.Equal(4, GraphServer.Sent.Count);
        Assert.Equal(1, SoundManager.instance.sound_NotEnoughRuby.timesPlayed);
    }

    [Fact]
    public void TheFightPopupShowsTheRivalAboveThePlayerAndStartsAGame()
    {
        LogIn();
        Assert.True(FBActionHandler.Instance.isFightAvailable());
        Do("click FBActionHandler ShowFightUI true");
        Assert.Contains("FightPopup/RivalName: Maria\n  FightPopup/RivalScore: Score    42\n"
            + "  FightPopup/PlayerName: You\n  FightPopup/PlayerScore: Score    30", Screen);
        Do("click FBActionHandler StartPlay", "wait 1");
        Assert.Equal("GamePlay", Scene);
        Assert.DoesNotContain("FightPopup", Screen);
    }

    [Fact]
    public void AGameOverPostsABetterScoreAndOnlyThat()
    {
        LogIn();
        List<FB_EVENTS> events = new List<FB_EVENTS>();
        FBActionHandler.fbEventHandler += events.Add;
        FBActionHandler.Instance.SendScore(0);
        FacebookManager.Instance.IsLoggedIn = false;
        FBActionHandler.Instance.SendScore(100);
        Do("wait 1");
        // A score of 0 and a score sent while logged out raise no events.
        Assert.Empty(events);
        FacebookManager.Instance.IsLoggedIn = true;
        FBActionHandler.Instance.SendScore(100);
        Do("wait 1");
        Assert.Contains("Row(Clone)/Rank: 1\n  Row(Clone)/Name: You\n  Row(Clone)/Score: Score    100", Screen);
    }

    [Fact]
    public void AnOfflineGraphBringsTheErrorPopup()
    {
        LogIn();
        Do("offline on", "click FBActionHandler CheckFBConnection", "wait 1");
        Assert.Contains("PopUp/Title: OOPS!\n  PopUp/Description: " + Messages.there_was_a_problem_connection_to_the_network, Screen);
        // After the popup is dismissed, a challenge still hits the offline popup and Sent stays
        // empty.
        Do("click Notification Submit", "wait 1", "click Row(Clone)#1 ChallengeThisUser", "wait 1");
        Assert.Contains("PopUp/Title: OOPS!", Screen);
        Assert.Empty(GraphServer.Sent);
    }

    [Fact]
    public void AStartWithoutALoginAndAnOfflineLoginStayLoggedOut()
    {
        Boot();
        Do("wait 1");
        Assert.False(FacebookUIManager.isLoggedIn);
        Do("offline on", "click FBActionHandler FBLogin", "wait 1");
        Assert.False(FacebookManager.Instance.IsLoggedIn);
        Assert.Contains("FacebookButton/connect: CONNECT", Screen);
    }
}

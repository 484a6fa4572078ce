/*
 * Checks the menu features of a booted app: the fortune wheel, the star rewards for played games,
 * videos and the daily offer, the counting currency display, the character shop, the language and
 * sound settings kept in PlayerPrefs, the side menus, sharing behind a permission dialog, and the
 * difficulty ranges. Stars reads the store's "vc" balance, and IStore.Give sets it up before the
 * scene that spends it loads. The tests observe screen text, PlayerPrefs keys, played sounds and
 * the recorded ads, URLs, dialogs and shares.
 */
using System;
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>The menu's rewards, the wheel, the shop, the language, sound, more menus and sharing.</summary>
public class MenuTests : World
{
    [Fact]
    public void ASpinTakesOneHundredAndPaysTheSliceUnderTheNeedle()
    {
        Boot();
        // 100 stars is exactly the cost of a spin, so the balance is 0 two seconds after the spin
        // starts and the prize is paid later.
        IStore.Give("vc", 100);
        Do("click Navigation LoadLevel FORTUNEWHEEL", "wait 1", "click FortuneWheel SpinStart", "wait 2");
        Assert.Equal(0, Stars);
        Until(() => Screen.Contains("Prize/"));
        // The winning slice's object name is its prize amount, and that slice must lie above y =
        // 1.3.
        string prize = Niddle.winGameObject.name;
        Assert.True(Niddle.winGameObject.transform.position.y > 1.3f);
        Assert.Contains("Prize/" + prize + ": YOU WIN " + prize, Screen);
        // Three more seconds let the count finish, so the balance equals the parsed name; a slice
        // named 50, for example, ends at 50 stars.
        Do("wait 3");
        Assert.Equal(int.Parse(prize), Stars);
        Assert.Contains("Canvas/StarCount: " + prize, Screen);
    }

    [Fact]
    public void ASpinWithoutOneHundredOnlyShakesAndShowsTheMessage()
    {
        Boot();
        // 99 is one short of the cost: nothing is taken, the NotEnoughStars panel sits at x 0 with
        // the not-enough sound, the spin sound stays off, and three seconds after the click the
        // panel is back at x -1000.
        IStore.Give("vc", 99);
        Do("click Navigation LoadLevel FORTUNEWHEEL", "wait 1", "click FortuneWheel SpinStart", "wait 0.5");
        Assert.Equal(99, Stars);
        Assert.Equal(0f, Get<RectTransform>("NotEnoughStars").anchoredPosition.x);
        Assert.Equal(1, SoundManager.instance.sound_NotEnoughRuby.timesPlayed);
        Assert.False(SoundManager.instance.sound_spin_running.isPlaying);
        Do("wait 2.5");
        Assert.Equal(-1000f, Get<RectTransform>("NotEnoughStars").anchoredPosition.x);
    }

    [Fact]
    public void TheMenuGivesStarsForTheThirdGameAndForAVideo()
    {
        // Three recorded games make the first-time free-stars button appear, while two games keep
        // it hidden, as the next test shows.
        for (int i = 0; i < 3; i++) Stats.UpdateStats(1, 0, "Default");
        Boot();
        Assert.Contains("IncentiveService/FreeStarsButton", Screen);
        Do("click IncentiveService GiveFirstTimeFreeRuby", "wait 3");
        Assert.Equal(80, Stars);
        Assert.Contains("IncentiveService/FreeStarsTaken: +80", Screen);
        // With videos set to skip, neither video button pays, so the balance stays at 80.
        Do("video skip", "click RubyForVideo ShowVideo", "click IncentiveService ShowVideoForRuby", "wait 3");
        Assert.Equal(80, Stars);
        // Each watched video pays 25: first 80 + 25 = 105, then 130 from the other button.
        Do("video on", "click RubyForVideo ShowVideo", "wait 3");
        Assert.Equal(105, Stars);
        Assert.Contains("RewardVideo INCENTIVE_BONUS", AdManager.Shown);
        Assert.Contains("IncentiveService/StarCount: 105", Screen);
        Do("click IncentiveService ShowVideoForRuby", "wait 3");
        Assert.Equal(130, Stars);
        // A scene round trip redraws the menu without the first-time button, so that offer can be
        // taken only once.
        Do("click Navigation LoadLevel STATS", "wait 1", "back", "wait 1");
        Assert.DoesNotContain("FreeStarsButton", Screen);
    }

    [Fact]
    public void TheFirstTimeOfferWaitsForTheThirdGame()
    {
        for (int i = 0; i < 2; i++) Stats.UpdateStats(1, 0, "Default");
        Boot();
        Assert.DoesNotContain("FreeStarsButton", Screen);
    }

    [Fact]
    public void TheDailyOfferComesSixHoursAfterTheLastClaim()
    {
        Boot();
        // Booting on empty prefs already stores a claim time, so the daily button starts hidden.
        Assert.DoesNotContain("DailyStarsButton", Screen);
        Assert.True(PlayerPrefs.HasKey("keyDailyOfferTime"));
        // The claim time is written as year_month_day_hour_minute_second in local time. 5.98
        // hours, which is 72 seconds short of six, keeps the button hidden; 6.0 shows it after the
        // scene round trip redraws the menu.
        foreach (double hours in new[] { 5.98, 6.0 })
        {
            DateTime claimed = DateTime.Now.AddHours(-hours);
            PlayerPrefs.SetString("keyDailyOfferTime", string.Join("_", claimed.Year, claimed.Month, claimed.Day, claimed.Hour, claimed.Minute, claimed.Second));
            Do("click Navigation LoadLevel STATS", "wait 1", "back", "wait 1");
            Assert.Equal(hours >= 6, Screen.Contains("DailyStarsButton"));
        }
        // Claiming the daily offer pays 25 stars.
        Do("click IncentiveService GiveDailyFreeRuby", "wait 1");
        Assert.Equal(25, Stars);
    }

    [Fact]
    public void TheCurrencyCountsUpInStepsAndEndsOnTheAmount()
    {
        Boot();
        // The 530 stars are given at once but counted up: 3 right after the call, 3 × 61 = 183
        // after one second and 530 after four seconds. Taking all 530 counts back down to 0 within
        // four seconds.
        CurrencyManager.instance.GiveVirtualCurrency(530);
        Assert.Equal(3, Stars);
        Do("wait 1");
        Assert.Equal(3 * 61, Stars);
        Do("wait 3");
        Assert.Equal(530, Stars);
        CurrencyManager.instance.TakeVirtualCurrency(530);
        Do("wait 4");
        Assert.Equal(0, Stars);
    }

    [Fact]
    public void TheShopSellsACharacterForTwentyFiveStarsAndTheBallWearsIt()
    {
        Boot();
        // 30 stars buy the 25-star tiger and leave 5. With 5 stars the koala is not bought, its
        // tile keeps the deselected sprite, the not-enough sound plays once and the tiger stays
        // selected for the next round's ball.
        IStore.Give("vc", 30);
        Do("click Navigation LoadLevel PURCHASE", "wait 1");
        Assert.DoesNotContain("panda/Price", Screen);
        Do("click tiger Select");
        Assert.True(IStore.IsPurchased("tiger"));
        Assert.Equal(5, Stars);
        Assert.DoesNotContain("tiger/Price", Screen);
        Do("click koala Select");
        Assert.False(IStore.IsPurchased("koala"));
        Assert.Same(Get<PlayerInfo>("tiger").selectedSprite, Get<PlayerInfo>("tiger").bg.sprite);
        Assert.Same(Get<PlayerInfo>("koala").deslectedSprite, Get<PlayerInfo>("koala").bg.sprite);
        Assert.Equal(1, SoundManager.instance.sound_NotEnoughRuby.timesPlayed);
        Do("back", "wait 1", "click Manage GameStart", "wait 1");
        Assert.Equal("tiger", Get<Ball>("Ball").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AdRemovalIsNeverGrantedWithoutPayment()
    {
        Boot();
        // Even with 1000 stars, Buy neither grants ad removal nor takes any stars.
        IStore.Give("vc", 1000);
        IStore.Buy(StoreAssets.AD_REMOVE);
        Assert.False(IStore.IsPurchased(StoreAssets.AD_REMOVE));
        Assert.Equal(1000, Stars);
    }

    [Fact]
    public void AStarsCharacterOfferUnlocksOneNotOwned()
    {
        Boot();
        IStore.Give("vc", 25);
        // The scene round trip redraws the menu before the offer is taken. It spends all 25 stars
        // and unlocks and selects a character other than the first in CHARACTERS, which then shows
        // on the Character image.
        Do("click Navigation LoadLevel STATS", "wait 1", "back", "wait 1", "click IncentiveService GiveRandomCharacter");
        string unlocked = PlayerPurchaseManager.instance.GetLastSelectedPlayer();
        Assert.NotEqual(StoreAssets.CHARACTERS[0], unlocked);
        Assert.True(IStore.IsPurchased(unlocked));
        Assert.Equal(0, Stars);
        Assert.Equal(unlocked, Get<UnityEngine.UI.Image>("Character").sprite.name);
    }

    [Fact]
    public void TheLanguageChangesTheLabelsAndIsKept()
    {
        Boot();
        // After switching to es, both the current scene and the menu are relabeled. A known key
        // returns the same text as the matching Messages member, an unknown key comes back
        // unchanged, and the choice is kept under keyLanguage.
        Do("click Navigation LoadLevel LANGUAGE", "wait 1", "click Language ChangeLanguage es", "wait 1");
        Assert.Contains("Canvas/language: IDIOMA", Screen);
        Do("back", "wait 1");
        Assert.Contains("Canvas/purchase: COMPRAR", Screen);
        Assert.Equal(Messages.shared_title, Localize.Instance.GetTextValue("shared_title"));
        Assert.Equal("no_such_key", Localize.Instance.GetTextValue("no_such_key"));
        Assert.Equal("es", PlayerPrefs.GetString("keyLanguage"));
    }

    [Fact]
    public void TheSoundToggleMutesAndIsKept()
    {
        Boot();
        // The first toggle sets the listener volume to 0 and stores 1 under SOUND_KEY; the second
        // toggle brings the volume back to 1.
        Do("click SoundManager ToggleSound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt(SoundManager.SOUND_KEY));
        Do("click SoundManager ToggleSound");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void TheMoreMenusOpenAndTheLikeButtonOpensThePage()
    {
        Boot();
        Assert.DoesNotContain("MoreItems/", Screen);
        // The items list appears only when shown, and the side menu slides to x 0. Like opens the
        // page and removes its own button. Hiding the items and pressing back closes both.
        Do("click MoreMenuManager MoreMenuItemsShow", "wait 0.5");
        Assert.Contains("MoreItems/language: LANGUAGE", Screen);
        Do("click MoreMenuSlider ShowMoreMenu", "wait 0.5");
        Assert.True(MoreMenuSlider.isMoreMenuOpen);
        Assert.Equal(0f, Get<RectTransform>("SideMenu").anchoredPosition.x);
        Do("click MoreMenuSlider FacebookLike");
        Assert.Contains("https://link.example/facebook", UnityEngine.Application.OpenedURLs);
        Assert.DoesNotContain("FacebookLikeButton", Screen);
        Do("click MoreMenuManager MoreMenuItemsHide", "back", "wait 0.5");
        Assert.False(MoreMenuSlider.isMoreMenuOpen);
        Assert.DoesNotContain("MoreItems/", Screen);
    }

    [Fact]
    public void SharingAsksForThePermissionFirst()
    {
        Boot();
        // The first open shows a native dialog that begins with the access_permission text, and
        // accepting shares a screenshot. After that, opening again shares another screenshot, and
        // Share adds the title and the download message joined by ": " without leaving a dialog
        // open.
        Do("click Permission OpenPermissionPopup");
        Assert.StartsWith(Messages.access_permission, MobileNativePopups.OpenDialog);
        Do("dialog accept");
        Assert.Equal(new[] { "screenshot" }, ShareService.Shared);
        Do("click Permission OpenPermissionPopup", "click Permission Share");
        Assert.Null(MobileNativePopups.OpenDialog);
        Assert.Equal(new[] { "screenshot", "screenshot", Messages.shared_title + ": " + Messages.download_this_amazing_game }, ShareService.Shared);
    }

    [Fact]
    public void ADeniedPermissionAsksAgainUntilSharedAnyway()
    {
        Boot();
        // After a one-time denial, accepting shares nothing and the dialog stays open, while
        // cancel shares anyway. After a permanent denial, accepting still shares, which makes two
        // shares.
        Do("permission denyonce", "click Permission OpenPermissionPopup", "dialog accept");
        Assert.NotNull(MobileNativePopups.OpenDialog);
        Assert.Empty(ShareService.Shared);
        Do("dialog cancel");
        Assert.Single(ShareService.Shared);
        Do("permission denyforever", "click Permission OpenPermissionPopup", "dialog accept");
        Assert.Equal(2, ShareService.Shared.Count);
    }

    [Fact]
    public void TheDifficultyTakesTheFirstRangeOfTheBestScoreFallsBackToFiveMinesAndPutsThemOnTheRing()
    {
        // The best-score range 10–29 includes both ends. A percentage of 50 falls in the 1–50
        // entry and gives 4 mines, while 51 matches no entry and falls back to 5. A best score of
        // 35 then starts the round with 5 or 6 mines, all of them children of Circle.
        Variation variation = new Variation { minBest = 10, maxBest = 29, percentage = new[] { new Percentage { min = 1, max = 50, mines = 4 } } };
        Assert.True(variation.IsInRange(10) && variation.IsInRange(29));
        Assert.False(variation.IsInRange(9) || variation.IsInRange(30));
        Assert.Equal(4, variation.GetMines(50));
        Assert.Equal(5, variation.GetMines(51));
        Stats.UpdateStats(35, 0, "Default");
        Boot();
        Do("click Manage GameStart", "wait 1");
        Assert.Contains(DifficultyManager.initMines, new[] { 5, 6 });
        Assert.Equal(DifficultyManager.initMines, Engine.Find("Mine(Clone)").Count(mine => mine.transform.parent.name == "Circle"));
        Until(() => Scene == "Menu");
        Assert.True(ScoreManager.score > 0);
    }
}

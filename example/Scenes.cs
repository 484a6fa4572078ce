// The game's eight scenes, built in code as the engine would load them from scene files: just the
// objects and fields that the scripts look up, wired as a scene wires them. Art is a blank
// placeholder.
using System.Linq;
using System.Reflection;
using com.ralvetro.services.Social;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder below creates a scene's objects the moment it runs, and Register hands them to the
/// engine under a scene name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// There are eight prize strings, and Wheel makes one slice and one hidden win label per entry,
    /// each named after its string. With eight entries the slices sit 360 / 8 = 45 degrees apart.
    /// </summary>
    static readonly string[] PRIZES = { "10", "25", "50", "75", "100", "150", "200", "500" };

    /// <summary>In the order of Navigation.LEVEL.</summary>
    public static void Register()
    {
        // Host.Boot loads scene 0 right after registering, so Menu must stay first. Stats,
        // MoreGames and Tutorial get nothing but a localized title from Title.
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("GamePlay", GamePlay);
        Engine.RegisterScene("Stats", () => Title("stats"));
        Engine.RegisterScene("MoreGames", () => Title("more_games"));
        Engine.RegisterScene("FortuneWheel", Wheel);
        Engine.RegisterScene("Language", Language);
        Engine.RegisterScene("Purchase", Purchase);
        Engine.RegisterScene("Tutorial", () => Title("tutorial"));
    }

    /// <summary>
    /// Created objects start active unless told otherwise. Host.Click only reaches active objects,
    /// so anything made with active false, or placed under an inactive parent, stays out of reach
    /// until a script shows it.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Without a parent the object stays at the scene root, as the GameServices and
        // FBActionHandler roots do.
        if (parent != null) go.transform.SetParent(parent.transform);
        // The active state is set after parenting, so an object under an inactive parent is hidden
        // even when it is created active.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own object named after it. The name is what Host.Click and
    /// Engine.Find look it up by.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button is only an object carrying a Text. The scripts receive it as a GameObject to show,
    /// hide or read.
    /// </summary>
    static GameObject Button(string name, GameObject parent, string text) { return Label(name, parent, text).gameObject; }

    /// <summary>A label that UILocalization fills, its name being the key.</summary>
    static Text Localized(string key, GameObject parent)
    {
        Text label = Label(key, parent);
        // The label's text starts empty; UILocalization fills it using the object's name as the
        // key.
        label.gameObject.AddComponent<UILocalization>();
        return label;
    }

    /// <summary>
    /// Each sprite is a blank 64 by 64 texture named after its argument, so sprites differ only by
    /// name. Vector2.zero puts the pivot at the bottom-left corner.
    /// </summary>
    static Sprite Art(string name) { return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), Vector2.zero); }

    /// <summary>
    /// Reaches public and non-public instance fields, so it can set fields the scripts keep
    /// private. The field name must match exactly: otherwise GetField returns null and the call
    /// throws.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Title(string key)
    {
        // Every scene built here has a root object named Canvas, except GamePlay, whose root is
        // Game.
        GameObject canvas = Go("Canvas");
        Localized(key, canvas);
        return canvas;
    }

    // ---- Menu, with what outlives a scene load ------------------------------------------------
    static void Menu()
    {
        // The objects that outlive scene loads are made here, because Menu is the first scene Boot
        // loads.
        Services();
        Facebook();
        GameObject canvas = Title("purchase");
        Localized("share", canvas);
        GameObject connect = Go("FacebookButton", canvas);
        Localized("connect", connect);
        // fbButton is set by reflection because the script does not expose it. It gets the object
        // that holds the localized connect label.
        Set(Add<FacebookButtonManager>("FacebookButtonManager", canvas), "fbButton", connect);

        GiftNotification gift = Add<GiftNotification>("GiftNotification", canvas);
        // The gift panel starts hidden. Sender, Picture and Count sit under it, so they stay
        // inactive until GiftNotification shows the panel.
        gift.panel = Go("GiftPanel", gift.gameObject, false);
        gift.sender = Label("Sender", gift.panel);
        gift.picture = Add<Image>("Picture", gift.panel);
        gift.count = Label("Count", gift.panel);

        IncentiveService incentive = Add<IncentiveService>("IncentiveService", canvas);
        GameObject offers = incentive.gameObject;
        // All the offer parts hang off the IncentiveService's own object. Each offer has a pair: a
        // button and a success object.
        incentive.UIRubyCount = Label("StarCount", offers);
        incentive.starParticle = Add<ParticleSystem>("StarParticle", offers);
        incentive.starParticleCharacter = Add<ParticleSystem>("CharacterParticle", offers);
        incentive.starParticleRubyForVideo = Add<ParticleSystem>("VideoParticle", offers);
        incentive.firstTimeFreeRubyButton = Button("FreeStarsButton", offers, "FREE 80 STARS");
        incentive.firstTimeFreeRubySuccessButton = Button("FreeStarsTaken", offers, "+80");
        incentive.dailyRubyOfferButton = Button("DailyStarsButton", offers, "DAILY 25 STARS");
        incentive.dailyRubyOfferSuccessButton = Button("DailyStarsTaken", offers, "+25");
        incentive.rubyForVideoButton = Button("VideoStarsButton", offers, "VIDEO FOR 25 STARS");
        incentive.rubyForVideoSuccessButton = Button("VideoStarsTaken", offers, "+25");
        incentive.characterPurchaseButton = Button("CharacterButton", offers, "NEW CHARACTER FOR 25");
        incentive.characterPurchaseSuccessButton = Button("CharacterUnlocked", offers, "NEW CHARACTER!");
        // The unlocked character's image is a child of the success object, so it appears and
        // disappears with it.
        incentive.unlockedCharacterImage = Add<Image>("Character", incentive.characterPurchaseSuccessButton);

        RubyForVideo video = Add<RubyForVideo>("RubyForVideo", canvas);
        video.rubyForVideo = Button("StarsForVideoButton", video.gameObject, "WATCH A VIDEO: 25 STARS");
        video.particle = Add<ParticleSystem>("Particle", video.gameObject);

        MoreMenuManager more = Add<MoreMenuManager>("MoreMenuManager", canvas);
        more.background = Go("Background", more.gameObject);
        more.moreMenuItemShowButton = Button("MoreButton", more.gameObject, "+");
        more.moreMenuItemHideButton = Button("LessButton", more.gameObject, "-");
        more.moreItem = Go("MoreItems", more.gameObject);
        more.moreItemBg = Add<Image>("ItemsBackground", more.moreItem);
        // The three localized items use the same keys as the titles of the Stats, MoreGames and
        // Language scenes.
        more.moreItems = new[] { "stats", "more_games", "language" }.Select(key => Localized(key, more.moreItem).gameObject).ToArray();
        // MoreMenuForceResize gets the same MoreItems transform that MoreMenuManager holds as
        // moreItem.
        Add<MoreMenuForceResize>("MoreMenuForceResize", canvas).moreMenuItemsRect = (RectTransform)more.moreItem.transform;

        MoreMenuSlider slider = Add<MoreMenuSlider>("MoreMenuSlider", canvas);
        GameObject side = Go("SideMenu", slider.gameObject);
        // The side menu starts 1000 units to the left of its parent.
        side.transform.localPosition = new Vector3(-1000, 0, 0);
        slider.moreMenuHolder = (RectTransform)side.transform;
        Localized("settings", side);
        slider.facebookLikeGO = Button("FacebookLikeButton", side, "LIKE US");
        slider.blackLayerGO = Go("BlackLayer", slider.gameObject);
        // The black layer's Image is added to blackLayerGO itself, so both fields point at the
        // same object.
        slider.blackLayerImage = slider.blackLayerGO.AddComponent<Image>();
        slider.celebrationPS = Add<ParticleSystem>("Celebration", slider.gameObject);

        LogoForceResize logo = Add<LogoForceResize>("LogoForceResize", canvas);
        logo.rect = (RectTransform)Go("Logo", canvas).transform;
        // All three scales are one; only the anchors differ, at y 520, 600 and 480.
        logo.scaleIPhone4 = logo.scaleIPhone5 = logo.scaleIPad = Vector3.one;
        logo.ancorIPhone4 = new Vector3(0, 520, 0);
        logo.ancorIPhone5 = new Vector3(0, 600, 0);
        logo.ancorIPad = new Vector3(0, 480, 0);
    }

    /// <summary>Kept across scene loads by GameServices.</summary>
    static void Services()
    {
        // Every service below is a child of this one root, so they share its lifetime.
        GameObject root = Go("GameServices");
        root.AddComponent<GameServices>();
        Add<Camera>("Main Camera", root).gameObject.AddComponent<Shaker>();
        // loadingPanel is private, so it is filled by reflection with an Image under the same
        // root.
        Set(Add<Navigation>("Navigation", root), "loadingPanel", Add<Image>("LoadingPanel", root));
        Popup(Add<Notification>("Notification", root));
        SoundManager sound = Add<SoundManager>("SoundManager", root);
        // GetFields with no flags returns the public fields. Each AudioSource field gets its own
        // child named after the field, so a new AudioSource field is wired without touching this
        // code.
        foreach (FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sound, Add<AudioSource>(f.Name, sound.gameObject));
        Add<Localize>("Localize", root);
        Add<CurrencyManager>("CurrencyManager", root);
        Add<Manage>("Manage", root);
        Add<RateApp>("RateApp", root);
        Add<AdExpert>("AdExpert", root);
        PlayerPurchaseManager purchases = Add<PlayerPurchaseManager>("PlayerPurchaseManager", root);
        purchases.playerCharacterHolder = Go("PlayerCharacterHolder", purchases.gameObject);
        // Both arrays follow StoreAssets.CHARACTERS, so index i in each refers to the same
        // character. The character objects start hidden.
        purchases.purchasableItems = StoreAssets.CHARACTERS.Select(id => Go(id, purchases.gameObject, false)).ToArray();
        purchases.purchasableItemsSprite = StoreAssets.CHARACTERS.Select(Art).ToArray();
        // characters is set by reflection. Each Character pairs an id with a blank sprite named
        // after that id.
        Set(Add<CharacterManager>("CharacterManager", root), "characters", StoreAssets.CHARACTERS.Select(id => new Character { Id = id, Sprite = Art(id) }).ToArray());
        Add<Permission>("Permission", root);
        Add<ShareService>("ShareService", root);
    }

    static void Popup(Notification n)
    {
        // The popup canvas starts hidden, and every part below lives under it. The image objects
        // for each kind of popup also start hidden one by one.
        n.canvas = Go("PopUpCanvas", n.gameObject, false);
        n.NotificationPanel = Add<Image>("Panel", n.canvas);
        n.UIParentPopUp = Go("PopUp", n.canvas);
        n.UIPopUpTitle = Label("Title", n.UIParentPopUp);
        n.UIPopUpDescription = Label("Description", n.UIParentPopUp);
        n.UIRateImage = Go("RateImage", n.UIParentPopUp, false);
        n.UIVideoRevivalImage = Go("VideoRevivalImage", n.UIParentPopUp, false);
        // The revival image gets a Revival script whose full field is the RevivalBar image.
        n.UIVideoRevivalImage.AddComponent<Revival>().full = Add<Image>("RevivalBar", n.UIVideoRevivalImage);
        n.UICoinRevivalImage = Go("CoinRevivalImage", n.UIParentPopUp, false);
        n.UISuccessImage = Go("SuccessImage", n.UIParentPopUp, false);
        n.UIErrorImage = Go("ErrorImage", n.UIParentPopUp, false);
        n.UIWowImage = Go("WowImage", n.UIParentPopUp, false);
        n.UIPAUSEImage = Go("PauseImage", n.UIParentPopUp, false);
        n.UIFacebook = Go("FacebookImage", n.UIParentPopUp, false);
        n.buttons = new[] { "SubmitButton", "CloseButton", "OkButton" }.Select(name => Go(name, n.UIParentPopUp)).ToArray();
        // Each Text goes on its button object itself, so buttonTexts[i] always belongs to
        // buttons[i].
        n.buttonTexts = n.buttons.Select(button => button.AddComponent<Text>()).ToArray();
        // The progress bar is a second child of the popup canvas and starts hidden as well.
        n.UIParentProgressBar = Go("ProgressBar", n.canvas, false);
        n.UIProgressBarLoading = Go("Loading", n.UIParentProgressBar);
        n.UIProgressBarLoadingText = Label("LoadingText", n.UIProgressBarLoading);
        n.UIProgressBarPanel = Add<Image>("ProgressPanel", n.UIParentProgressBar);
    }

    /// <summary>Kept across scene loads by FBActionHandler.</summary>
    static void Facebook()
    {
        // No parent is given, so FBActionHandler is a root object apart from GameServices.
        FBActionHandler fb = Add<FBActionHandler>("FBActionHandler");
        fb.friendList = Go("FriendList", fb.gameObject, false);
        fb.FBScrollViewList = Go("List", fb.friendList);
        // The row goes through Engine.Asset, as the GamePlay templates do, and becomes
        // FBScrollRow, the template for friend rows. Its parts are added to the object Asset
        // returns.
        GameObject row = Engine.Asset(Go("Row"));
        DataFB data = row.AddComponent<DataFB>();
        data.rank = Label("Rank", row);
        data.userName = Label("Name", row);
        data.scoreText = Label("Score", row);
        data.userPic = Add<Image>("Picture", row);
        data.sendGiftButton = Go("GiftButton", row);
        data.challengeButton = Go("ChallengeButton", row);
        // Gift and challenge buttons start active; invite and logout start hidden.
        data.inviteButton = Go("InviteButton", row, false);
        data.logoutButton = Go("LogoutButton", row, false);
        fb.FBScrollRow = row;
        // The fight popup starts hidden, and its labels and pictures are its children.
        FightPopup fight = Add<FightPopup>("FightPopup", fb.gameObject, false);
        fight.rivalName = Label("RivalName", fight.gameObject);
        fight.rivalScore = Label("RivalScore", fight.gameObject);
        fight.rivalPicture = Add<Image>("RivalPicture", fight.gameObject);
        fight.playerName = Label("PlayerName", fight.gameObject);
        fight.playerScore = Label("PlayerScore", fight.gameObject);
        fight.playerPicture = Add<Image>("PlayerPicture", fight.gameObject);
        fb.fightPopup = fight;
        // The event receiver and the UI manager share FBActionHandler's object, so they live as
        // long as it does.
        Add<FBEventReceiver>("FBEventReceiver", fb.gameObject);
        Add<FacebookUIManager>("FacebookUIManager", fb.gameObject);
    }

    // ---- GamePlay ------------------------------------------------------------------------------
    static void GamePlay()
    {
        GameObject game = Go("Game");
        Prefabs prefabs = Add<Prefabs>("Prefabs", game);
        // Each particle template gets its ParticleSystem after Engine.Asset, on the returned
        // object.
        prefabs.hitParticle = Engine.Asset(Go("HitParticle"));
        prefabs.hitParticle.AddComponent<ParticleSystem>();
        prefabs.explosionParticle = Engine.Asset(Go("Explosion"));
        prefabs.explosionParticle.AddComponent<ParticleSystem>();
        // This overrides the Difficulty default of 5, and Ball reads it.
        Add<Difficulty>("Difficulty", game).ballSpeed = 6f;
        // The best-score bands 0–9, 10–29 and 30–100000 follow one another without a gap. For
        // example, Beginner gives 3 mines for 1–70 and 4 for 71–100. Expert's chances cover 1–90
        // only.
        Add<DifficultyManager>("DifficultyManager", game).variation = new[]
        {
            Range("Beginner", 0, 9, Chance("Most", 1, 70, 3), Chance("Rest", 71, 100, 4)),
            Range("Player", 10, 29, Chance("Half", 1, 50, 4), Chance("Rest", 51, 100, 5)),
            Range("Expert", 30, 100000, Chance("Most", 1, 60, 5), Chance("Some", 61, 90, 6)),
        };
        Add<ScoreManager>("ScoreManager", game).scoreText = Label("Score", game, "0");

        GameObject ring = Go("Circle", game);
        ring.layer = Layers.Circle;
        ring.AddComponent<SpriteRenderer>();
        // A kinematic body is not pushed by collisions, so the ball cannot move the ring.
        ring.AddComponent<Rigidbody2D>().isKinematic = true;
        ring.AddComponent<EdgeCollider2D>();
        // The radius is 2.5; the mine's position below is measured against it.
        ring.AddComponent<CircleEdgeCollider2D>().Radius = 2.5f;
        Add<CircleController>("CircleController", game).circle = ring;
        // The mine that CircleController copies round the ring: at its top, just inside the edge.
        GameObject mine = prefabs.mine = Engine.Asset(Go("Mine"));
        // At y 2.3 with a trigger radius of 0.2, the trigger reaches 2.3 + 0.2 = 2.5, so its top
        // touches the ring's edge.
        mine.transform.localPosition = new Vector3(0, 2.3f, 0);
        CircleCollider2D trigger = mine.AddComponent<CircleCollider2D>();
        trigger.radius = 0.2f;
        // As a trigger it reports overlaps without any physical response, so the ball passes
        // through instead of bouncing.
        trigger.isTrigger = true;
        SpriteRenderer sprite = Add<SpriteRenderer>("Sprite", mine);
        sprite.color = new Color(1f, 0.2f, 0.2f);
        // BlipBlip gets the child Sprite renderer, the one tinted red, not a renderer on the mine
        // itself.
        mine.AddComponent<BlipBlip>().rend = sprite;
        mine.AddComponent<BombHitCheck>();

        GameObject ball = Go("Ball", game);
        ball.layer = Layers.Ball;
        ball.AddComponent<SpriteRenderer>();
        // This body is left dynamic, unlike the ring's, so physics moves the ball.
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>().radius = 0.25f;
        ball.AddComponent<Ball>();
        // The shield is a child of the ball, so it moves with it. Its trigger radius of 0.45
        // reaches 0.2 past the ball's 0.25.
        GameObject shield = Go("Shield", ball);
        shield.layer = Layers.Shield;
        CircleCollider2D shieldCollider = shield.AddComponent<CircleCollider2D>();
        shieldCollider.radius = 0.45f;
        shieldCollider.isTrigger = true;
        Add<ShieldManager>("ShieldManager", game).shield = shield;
    }

    static Variation Range(string name, int minBest, int maxBest, params Percentage[] percentage)
    {
        Variation variation = new Variation { minBest = minBest, maxBest = maxBest, percentage = percentage };
        // name is set by reflection, as it is not one of the fields filled by the initializer.
        Set(variation, "name", name);
        return variation;
    }

    static Percentage Chance(string name, int min, int max, int mines)
    {
        Percentage percentage = new Percentage { min = min, max = max, mines = mines };
        Set(percentage, "name", name);
        return percentage;
    }

    // ---- The other scenes ----------------------------------------------------------------------
    static void Wheel()
    {
        GameObject canvas = Go("Canvas");
        FortuneWheel fortune = Add<FortuneWheel>("FortuneWheel", canvas);
        fortune.virtualCurrency = Label("StarCount", canvas);
        fortune.blinkColor = Color.white;
        // Both are Text buttons cast to RectTransform for the fields that expect one.
        fortune.spinButtonRect = (RectTransform)Button("SpinButton", canvas, "SPIN: 100 STARS").transform;
        fortune.notSufficientMsgRect = (RectTransform)Button("NotEnoughStars", canvas, "NOT ENOUGH STARS").transform;
        // The not-enough message starts at (-1000, -600).
        fortune.notSufficientMsgRect.anchoredPosition = new Vector2(-1000, -600);
        fortune.wheel = Go("Wheel", canvas);
        for (int i = 0; i < PRIZES.Length; i++)
        {
            GameObject slice = Go(PRIZES[i], fortune.wheel);
            float angle = i * 360f / PRIZES.Length;
            // Slice i sits at angle i × 45 at radius 1.5, going clockwise from the top. For i = 2
            // the angle is 90, so the slice is at (1.5, 0) and rotated -90.
            slice.transform.localPosition = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0) * 1.5f;
            slice.transform.localRotation = Quaternion.Euler(0, 0, -angle);
            Add<SpriteRenderer>("CircleSlice", slice);
        }
        Niddle needle = Add<Niddle>("Niddle", canvas);
        // The needle sits at y 2, above the top slice at y 1.5, and gets the wheel it points at.
        needle.transform.localPosition = new Vector3(0, 2f, 0);
        needle.wheel = fortune.wheel;
        YouWin youWin = Add<YouWin>("YouWin", canvas);
        youWin.components = Go("Prize", youWin.gameObject);
        // The win labels are named after the prizes, like the slices, and start hidden.
        foreach (string prize in PRIZES) Label(prize, youWin.components, "YOU WIN " + prize).gameObject.SetActive(false);
    }

    static void Language()
    {
        GameObject canvas = Go("Canvas");
        LanguagePage page = Add<LanguagePage>("Language", canvas);
        page.parent = canvas;
        page.languageTitle = Localized("language", canvas);
        page.selectedLanguageButtonSprite = Art("selected");
        page.deselectedLanguageButtonSprite = Art("deselected");
        // The buttons are named by language code; the Name label text picks between the two names
        // by that code.
        page.buttons = new[] { "en", "es" }.Select(code => Go(code, canvas)).ToArray();
        foreach (GameObject button in page.buttons)
        {
            Add<Image>("BG", button);
            Label("Name", button, button.name == "en" ? "English" : "Español");
        }
    }

    static void Purchase()
    {
        GameObject canvas = Title("purchase");
        PurchasePage page = Add<PurchasePage>("PurchasePage", canvas);
        // One selected and one deselected sprite are shared by every item.
        Sprite selected = Art("selected"), deselected = Art("deselected");
        page.items = StoreAssets.CHARACTERS.Select((id, i) =>
        {
            PlayerInfo item = Add<PlayerInfo>(id, page.gameObject);
            // id is the character's index in StoreAssets.CHARACTERS; the object's name is the
            // character's store id.
            item.id = i;
            item.selectedSprite = selected;
            item.deslectedSprite = deselected;
            item.bg = Add<Image>("BG", item.gameObject);
            item.itemImage = Add<SpriteRenderer>("Character", item.gameObject).gameObject;
            // The price button shows StoreAssets.CHARACTER_PRICE as text.
            item.price = Button("Price", item.gameObject, StoreAssets.CHARACTER_PRICE.ToString());
            item.lockedItemImage = Go("Lock", item.gameObject);
            return item.gameObject;
        }).ToArray();
    }
}

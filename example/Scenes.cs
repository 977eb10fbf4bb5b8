/*
 * Builds both scenes in code, creating each GameObject, attaching its components and filling the
 * fields a saved scene would hold. Register hands the two builder methods to SceneManager under
 * their scene names. BuildMainScene first creates the inactive prefabs root, then the camera and
 * the manager objects, then calls BuildWorld and BuildInterface in that order. Small helpers make
 * objects, texts, buttons and ScriptableObject assets, and several of them parent their results
 * under the shared prefabs root, so that root must be set before they run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's two scenes, built in code with the objects, prefabs, assets and Inspector values a scene file holds.
public static class Scenes
{
    /// <summary>
    /// Root of the template objects for the main scene; it is set at the start of BuildMainScene
    /// and replaced each time that runs. BuildTutorial never uses it, while MakeScreen, SkinItem,
    /// BoardItem, BirdSkin and the item and popup templates all parent under it, so calling them
    /// before BuildMainScene sets it would leave their objects at the top level.
    /// </summary>
    static Transform prefabs;

    public static void Register()
    {
        // Each scene name is paired with the builder that creates its objects; Program loads
        // Tutorial right after this call.
        SceneManager.Register("Tutorial", BuildTutorial);
        SceneManager.Register("MainScene", BuildMainScene);
    }

    public static void BuildTutorial()
    {
        // The tutorial object has no parent, and its Animator is added first so it is already on
        // the object when the Tutorial component is attached.
        GameObject go = Obj("Tutorial", null);
        go.AddComponent<Animator>();
        Tutorial tutorial = go.AddComponent<Tutorial>();
        Button screen = Btn(go.transform, "Screen", null, tutorial.OnScreenBtnClick);
        // The hint has a null id, so Label attaches no LocalizedObject and this sentence stays
        // exactly as written.
        Label(screen.transform, "Hint", null).text = "Tutorial: tilt left and right to keep the balance, tap the birds. Tap to go on";
        // The loading object is created active and handed to the tutorial through its
        // loadingScreen field; its text is likewise not localized.
        tutorial.loadingScreen = Obj("Loading", go.transform);
        Label(tutorial.loadingScreen.transform, "Text", null).text = "Loading...";
    }

    public static void BuildMainScene()
    {
        prefabs = Obj("Prefabs", null).transform;
        // Deactivating the root leaves every object built beneath it inactive in the hierarchy, so
        // the templates neither render nor run their updates while they sit there.
        prefabs.gameObject.SetActive(false);

        GameObject cam = Obj("Main Camera", null);
        // The camera sits 10 units back on z, looking at sprites at z 0; orthographicSize 5 is
        // half the view height, so the view spans y -5 to 5, which takes in the hills at -4 and
        // the cloud at 3.5.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>().orthographicSize = 5f;
        cam.AddComponent<CameraPoints>();

        // Each manager gets its own top-level object named after it; Add returns the new component
        // so its fields can be set at once.
        Add<GlobalSettings>("GlobalSettings");
        Add<CustomInput>("CustomInput");
        GameManager gameManager = Add<GameManager>("GameManager");
        // SwingState sits on the GameManager object itself and is handed over by reference.
        gameManager.swingState = gameManager.gameObject.AddComponent<SwingState>();
        Add<BalanceTimer>("BalanceTimer").increaseSensitivePeriod = 10;
        SessionScores scores = Add<SessionScores>("SessionScores");
        scores.sessionTimeMultiple = 10;
        scores.birdSeatingTimeMultiple = 5;
        scores.kickingBirdsMultiple = 20;
        scores.birdFlyingAwayMultiple = 10;
        Add<ScoresToMoneyConverter>("ScoresToMoneyConverter").scoresToMoneyExchangeRate = 10;
        LevelManager levels = Add<LevelManager>("LevelManager");
        levels.firstLevelScores = 200;
        levels.levelIncrementScores = 100;
        // Seven quest assets, one per QuestType listed; the true flag marks the three session
        // quests, and MakeQuest gives every one a score reward of 50.
        Add<QuestManager>("QuestManager").quests = new[]
        {
            MakeQuest(QuestType.HoldTimeSession, "ID_QUEST_HOLD_TIME_SESSION", 10, 20, true),
            MakeQuest(QuestType.HoldTimeTotal, "ID_QUEST_HOLD_TIME_TOTAL", 40, 80, false),
            MakeQuest(QuestType.HoldBirdsSession, "ID_QUEST_HOLD_BIRDS_SESSION", 1, 3, true),
            MakeQuest(QuestType.HoldBirdsTotal, "ID_QUEST_HOLD_BIRDS_TOTAL", 3, 6, false),
            MakeQuest(QuestType.KickBirdsSession, "ID_QUEST_KICK_BIRDS_SESSION", 1, 3, true),
            MakeQuest(QuestType.KickBirdsTotal, "ID_QUEST_KICK_BIRDS_TOTAL", 3, 6, false),
            MakeQuest(QuestType.BalanceCount, "ID_QUEST_BALANCE_COUNT", 2, 4, false)
        };
        // Achievement thresholds are passed as params arrays, so five achievements get three
        // levels while weeklyPlayer and balanceMaster get one each.
        AchManager ach = Add<AchManager>("AchManager");
        ach.timeOneLife = Ach(AchType.BalanceTimeOL, true, 10, 30, 60);
        ach.scoresOneLife = Ach(AchType.ScoresOL, true, 100, 300, 600);
        ach.balanceAllTime = Ach(AchType.BalanceAT, false, 60, 300, 1000);
        ach.holdBirdsAllTime = Ach(AchType.HoldBirdsAT, false, 5, 20, 50);
        ach.kickBirdsAllTime = Ach(AchType.KickBirdsAT, false, 5, 20, 50);
        ach.weeklyPlayer = Ach(AchType.WeeklyPlayer, false, 7);
        ach.balanceMaster = Ach(AchType.BalanceMaster, false, 1);
        Cleaner cleaner = Add<Cleaner>("Cleaner");
        // The cleaner receives the very same seven AchValue instances assigned to the AchManager
        // fields above; this array has to be kept in step when an achievement is added or removed.
        cleaner.achValues = new[] { ach.timeOneLife, ach.scoresOneLife, ach.balanceAllTime, ach.holdBirdsAllTime,
            ach.kickBirdsAllTime, ach.weeklyPlayer, ach.balanceMaster };
        // Fixed prefs keys only; the per-item purchase keys are appended once the shop items
        // exist.
        cleaner.prefKeys = new[] { "SIMPLE_MONEY", "PRO_MONEY", "PLAYER_LEVEL_SCORES", "BALANCING_TIME_RECORD", "FIRST_QUEST",
            "SECOND_QUEST", "SKIN", "BOARD_TYPE", "GDPR_AGREEMENT", "RATE_ME", "RATE_ME_DATE_TIME", "TUTORIAL", "LANGUAGE", "SOUND_MUTE" };

        Add<Bank>("Bank");
        ShopBase shop = Add<ShopBase>("ShopBase");
        // Shop assets are named by SkinItem and BoardItem as Skin or Board followed by the type;
        // those names later form the purchase keys given to the cleaner, so renaming an asset
        // changes those keys.
        shop.skins = new[]
        {
            SkinItem(SkinType.Default, "ID_SKIN_DEFAULT", PaymentType.SimpleMoney, 0),
            SkinItem(SkinType.Cowboy, "ID_SKIN_COWBOY", PaymentType.SimpleMoney, 20),
            SkinItem(SkinType.Ninja, "ID_SKIN_NINJA", PaymentType.SimpleMoney, 60),
            SkinItem(SkinType.Zombie, "ID_SKIN_ZOMBIE", PaymentType.ProMoney, 10)
        };
        shop.boards = new[]
        {
            BoardItem(BoardSkinType.Default, "ID_BOARD_DEFAULT", PaymentType.SimpleMoney, 0),
            BoardItem(BoardSkinType.Bough, "ID_BOARD_BOUGH", PaymentType.SimpleMoney, 10),
            BoardItem(BoardSkinType.Pixel, "ID_BOARD_PIXEL", PaymentType.ProMoney, 5)
        };
        // Has to run after both shop arrays are filled. Concat with ScrOb_ShopItem treats skins
        // and boards as their common base type; each name gets the PURCHASED_ prefix, skins first,
        // e.g. PURCHASED_SkinCowboy and PURCHASED_BoardPixel, giving 14 fixed plus 7 item keys, 21
        // in all. Bank packs are not added.
        cleaner.prefKeys = cleaner.prefKeys.Concat(shop.skins.Concat<ScrOb_ShopItem>(shop.boards)
            .Select(item => "PURCHASED_" + item.name)).ToArray();
        shop.bankItems = new[]
        {
            Pack("CoinsSmall", "ID_PACK_COINS_SMALL", PaymentType.RealMoney, 0, 500, "coins_small"),
            Pack("CoinsPro", "ID_PACK_COINS_PRO", PaymentType.ProMoney, 5, 100, "")
        };
        Add<Purchaser>("Purchaser");
        ADS ads = Add<ADS>("ADS");
        // The ad component is set to its test mode, and its session tracker, on the same object,
        // has showEveryRound set to 3.
        ads.workMode = ADSWorkMode.ADS_TestMode;
        ads.gameId = "1234567";
        ads.gameObject.AddComponent<ADSSessionTracker>().showEveryRound = 3;

        SFX sfx = Add<SFX>("SFX");
        // Every sound is a generated clip from Clip, told apart only by its name.
        sfx.clickSFX = Clip("click");
        sfx.startGameSFX = Clip("start");
        sfx.stopGameSFX = Clip("stop");
        sfx.nextLevelSFX = Clip("level");
        sfx.exitToMenuSFX = Clip("menu");
        sfx.gameObject.AddComponent<AudioSettings>();

        LocalizationDictionary dictionary = Add<LocalizationDictionary>("Localization");
        // GetComponent relies on LocalizationProperties already being on the Localization object
        // once LocalizationDictionary is added; if it were absent, GetComponent would return null
        // and this assignment would throw. ENG and RUS are the same header strings the settings
        // language buttons pass.
        dictionary.GetComponent<LocalizationProperties>().languageHeaderCorrelations = new[]
        {
            new LanguageHeaderCorrelation { header = "ENG", language = SystemLanguage.English },
            new LanguageHeaderCorrelation { header = "RUS", language = SystemLanguage.Russian }
        };
        // The CSV path is the program's base directory; File.ReadAllText throws when
        // Localization.csv is missing there, which stops BuildMainScene before the world and the
        // interface are built.
        dictionary.offlineSpreadsheetPathCSV = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
        dictionary.offlineDictionaryCSV = new TextAsset(File.ReadAllText(dictionary.offlineSpreadsheetPathCSV));

        // BuildWorld runs before BuildInterface, and both rely on the prefabs root set at the
        // start of this method.
        BuildWorld();
        BuildInterface();
    }

    static void BuildWorld()
    {
        // At sets the local position, which equals the world position here because the cloud has
        // no parent.
        GameObject cloud = At("Cloud", null, 0f, 3.5f);
        cloud.AddComponent<SpriteRenderer>();
        CloudMotion motion = cloud.AddComponent<CloudMotion>();
        // The cloud's start point is a separate top-level marker 4 units left of the cloud at the
        // same height.
        motion.startPoint = At("CloudStart", null, -4f, 3.5f).transform;
        motion.minSpeed = 0.005f;
        motion.maxSpeed = 0.01f;
        motion.radius = 1f;
        ParallaxStatic hills = Add<ParallaxStatic>("Hills");
        hills.speed = -0.005f;
        hills.width = 6f;
        // Three hills at x -6, 0 and 6, spaced by the same 6 units as the parallax width.
        for (int i = -1; i <= 1; i++)
        {
            At("Hill", hills.transform, i * 6f, -4f).AddComponent<SpriteRenderer>();
        }

        BaseObjects baseObjects = Add<BaseObjects>("BaseObjects");
        baseObjects.platform = At("Platform", null, 0f, -3f);
        baseObjects.platform.AddComponent<SpriteRenderer>();

        GameObject swing = At("Swing", null, 0f, -2f);
        HingeJoint2D joint = swing.AddComponent<HingeJoint2D>();
        // The hinge limits keep the swing within 30 degrees either side; View reads jointAngle
        // from this same joint to report the lean.
        joint.limits = new JointAngleLimits2D { min = -30f, max = 30f };
        joint.useLimits = true;
        SwingBalancing balancing = swing.AddComponent<SwingBalancing>();
        balancing.minSpeed = 7f;
        balancing.maxSpeed = 12f;
        balancing.minTimePeriod = 2f;
        balancing.maxTimePeriod = 4f;
        balancing.birdImpulse = 10f;
        balancing.birdImpulseDuration = 1f;
        // The shout behaviour lives on its own child object of the swing, not on the swing itself.
        balancing.shoutBehaviour = Add<SwingShoutBehavoiur>("Shout", swing.transform);
        Swing swingScript = swing.AddComponent<Swing>();
        swingScript.animator = swing.AddComponent<Animator>();
        SkinController skins = swing.AddComponent<SkinController>();
        // The skin controller gets the balancing component directly and a SkinContainer child
        // placed 0.2 units above the swing's origin.
        skins.swingController = balancing;
        skins.skinContainer = At("SkinContainer", swing.transform, 0f, 0.2f).transform;
        swing.AddComponent<BoardSkinController>().boardParent = Obj("BoardParent", swing.transform).transform;
        SweatController sweat = Add<SweatController>("Sweat", swing.transform);
        // Each particle system goes on the same child object as the controller that references it.
        sweat.sweat = sweat.gameObject.AddComponent<ParticleSystem>();
        StarGlareController stars = Add<StarGlareController>("Stars", swing.transform);
        stars.star = stars.gameObject.AddComponent<ParticleSystem>();
        HingeJointAnimController hingeAnim = Add<HingeJointAnimController>("Rope", swing.transform);
        hingeAnim.animator = hingeAnim.gameObject.AddComponent<Animator>();
        hingeAnim.animFloatName = "angle";

        BirdPointManager points = Add<BirdPointManager>("BirdPoints");
        // Five bird points, each an influence with a direction of 1 or -1; influences 0.2 and 0.1
        // appear once for each direction, while 0.3 appears only with 1.
        points.points = new[] { Point(0.3f, 1), Point(0.2f, 1), Point(0.2f, -1), Point(0.1f, 1), Point(0.1f, -1) };

        // The bird template sits under the inactive prefabs root; its GameObject is handed to
        // BirdController as birdPref below.
        Bird bird = Add<Bird>("Bird", prefabs);
        bird.gameObject.AddComponent<BirdClick>();
        // The collider sits on the same object as BirdClick.
        bird.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
        bird.skinPrefs = new[] { BirdSkin("Sparrow"), BirdSkin("Crow") };
        bird.width = 1f;
        bird.middleWidth = 0.5f;
        bird.minSpeed = 0.03f;
        bird.maxSpeed = 0.05f;
        bird.minHeigh = 0.55f;
        bird.maxHeigh = 0.75f;
        bird.chanceToSeat = 50f;
        bird.kickSFXs = new[] { Clip("kick1"), Clip("kick2") };
        // These seat periods are non-public fields, so they go through Set; a misspelled name
        // makes GetField return null and the call throw.
        Set(bird, "minSeatPeriod", 3f);
        Set(bird, "maxSeatPeriod", 6f);
        BirdController birds = Add<BirdController>("Birds");
        // birdPref, maxCount and minPeriod are set by reflection, while maxPeriod is assigned
        // directly.
        Set(birds, "birdPref", bird.gameObject);
        Set(birds, "maxCount", 2);
        Set(birds, "minPeriod", 1f);
        birds.maxPeriod = 3f;

        PopupText cloudPopup = Add<PopupText>("PopupCloud", prefabs);
        cloudPopup.animator = cloudPopup.gameObject.AddComponent<Animator>();
        // The popup's text is a localized child with the id ID_KICK_POPUP.
        cloudPopup.popupText = Label(cloudPopup.transform, "Text", "ID_KICK_POPUP");
        Add<PopupController>("Popups").popupCloudPref = cloudPopup;
    }

    static void BuildInterface()
    {
        // Every screen is created through MakeScreen, so each gets an Animator and is parented
        // under the prefabs root; the screens are built in the same order they are listed in
        // ui.screens at the end.
        MainMenuScreen menu = MakeScreen<MainMenuScreen>("MainMenu");
        // Money adds a separate money panel to the given screen; the menu and the shop screens
        // each get their own.
        Money(menu.transform);
        Btn(menu.transform, "Play", "ID_PLAY", menu.OnPlayBtnClick);
        Btn(menu.transform, "Shop", "ID_SHOP", menu.OnShopBtnClick);
        Btn(menu.transform, "Bank", "ID_BANK", menu.OnBankBtnClick);
        Btn(menu.transform, "Settings", "ID_SETTINGS", menu.OnSettingsBtnClick);

        GDPRScreen gdpr = MakeScreen<GDPRScreen>("GDPR");
        gdpr.agreementURL = "https://privacy.example/policy";
        Label(gdpr.transform, "Text", "ID_GDPR_TEXT");
        Btn(gdpr.transform, "Link", "ID_PRIVACY", gdpr.OnLinkBtnClick);
        Btn(gdpr.transform, "OK", "ID_OK", gdpr.OnOkBtnClick);

        GameScreen game = MakeScreen<GameScreen>("Game");
        GameObject scale = Obj("BalanceScale", game.transform);
        scale.AddComponent<Animator>();
        scale.AddComponent<BalanceScaleAnimator>();
        game.balanceScale = scale.AddComponent<BalanceScale>();
        // The pointer pivot is a RectTransform on its own Pointer child of the scale.
        game.balanceScale.pointerPivot = Obj("Pointer", scale.transform).AddComponent<RectTransform>();
        UITimer timer = Add<UITimer>("Timer", game.transform);
        timer.uiTimerAnimator = timer.gameObject.AddComponent<Animator>();
        timer.popupEverySecond = 5;
        // Motivation builds two phrase ids per set, e.g. NotBad with NOT_BAD gives
        // ID_MOTIVATION_NOT_BAD_1 and ID_MOTIVATION_NOT_BAD_2.
        timer.gameObject.AddComponent<TimerMotivationBase>().motivationSets = new[]
        {
            Motivation(MotivationSet.MotivationSetType.NotBad, "NOT_BAD"),
            Motivation(MotivationSet.MotivationSetType.Good, "GOOD"),
            Motivation(MotivationSet.MotivationSetType.Perfect, "PERFECT")
        };
        // Seconds and Motivation are made with null ids, so Label attaches no LocalizedObject to
        // them.
        timer.textField = Label(timer.transform, "Seconds", null);
        timer.motivationPopupField = Label(timer.transform, "Motivation", null);
        game.countdownText = Label(game.transform, "Countdown", null);
        game.pauseBtn = Btn(game.transform, "Pause", "ID_PAUSE", game.OnPauseBtnClick);

        PauseScreen pause = MakeScreen<PauseScreen>("Pause");
        Label(pause.transform, "Title", "ID_PAUSE");
        Label(pause.transform, "Quests", "ID_QUESTS");
        // Each quest slot pairs a title text with a value text, neither of them localized.
        pause.questField1 = new PauseScreen.QuestVisualData { title = Label(pause.transform, "Quest1", null), value = Label(pause.transform, "Value1", null) };
        pause.questField2 = new PauseScreen.QuestVisualData { title = Label(pause.transform, "Quest2", null), value = Label(pause.transform, "Value2", null) };
        Btn(pause.transform, "Continue", "ID_CONTINUE", pause.OnContinueBtnClick);
        Btn(pause.transform, "Menu", "ID_MENU", pause.OnMenuBtnClick);

        GameOverScreen over = MakeScreen<GameOverScreen>("GameOver");
        Label(over.transform, "Title", "ID_GAME_OVER");
        Label(over.transform, "TimeLabel", "ID_TIME");
        over.timeText = Label(over.transform, "Time", null);
        // recordIcon takes the NewRecord label's whole GameObject rather than its Text.
        over.recordIcon = Label(over.transform, "NewRecord", "ID_NEW_RECORD").gameObject;
        Label(over.transform, "CoinsLabel", "ID_COINS");
        over.coinsReceivedField = Label(over.transform, "Coins", null);
        Label(over.transform, "LevelLabel", "ID_LEVEL");
        over.levelField = Label(over.transform, "Level", null);
        GameOverScreenBars bars = over.gameObject.AddComponent<GameOverScreenBars>();
        // Both experience bars are Slider objects under the game-over screen; View prints each
        // slider's object name with its value to two decimals.
        bars.oldExperienceBar = Add<Slider>("ExpBefore", over.transform);
        bars.newExperienceBar = Add<Slider>("Exp", over.transform);
        bars.transitionDuration = 0.5f;
        // The level reward popup gets its own Animator, and View hides this object and its text
        // unless that Animator's popup bool is set.
        over.levelRewardPopup = Add<GameOverScreenLevelReward>("LevelReward", over.transform);
        over.levelRewardPopup.gameObject.AddComponent<Animator>();
        over.levelRewardPopup.proMoneyReward = 10;
        Label(over.levelRewardPopup.transform, "Text", "ID_LEVEL_REWARD");
        over.doubleMoneyBtn = Btn(over.transform, "DoubleCoins", "ID_DOUBLE_COINS", over.OnDoubleCoinsBtnClick);
        Btn(over.transform, "Menu", "ID_MENU", over.OnMainMenuBtnClick);
        Btn(over.transform, "Repeat", "ID_REPEAT", over.OnRepeatBtnClick);

        ShopScreen shop = MakeScreen<ShopScreen>("Shop");
        Label(shop.transform, "Title", "ID_SHOP");
        Money(shop.transform);
        // The shop screen gets an empty Items container, while its item template is built under
        // the prefabs root rather than under the screen.
        shop.container = Obj("Items", shop.transform).transform;
        shop.shopItemPref = ShopItemPrefab();
        Btn(shop.transform, "Back", "ID_BACK", shop.OnBackBtnClick);

        BankScreen bank = MakeScreen<BankScreen>("Bank");
        Label(bank.transform, "Title", "ID_BANK");
        bank.container = Obj("Items", bank.transform).transform;
        bank.bankItemPref = BankItemPrefab();
        Btn(bank.transform, "Back", "ID_BACK", bank.OnBackBtnClick);

        SettingsScreen settings = MakeScreen<SettingsScreen>("Settings");
        Label(settings.transform, "Title", "ID_SETTINGS");
        // The sound button is made with no handler because SoundMuteBtn does not exist yet; the
        // listener is added once that component is on the button, and soundActiveIcon is the Off
        // label's GameObject.
        Button sound = Btn(settings.transform, "Sound", "ID_SOUND", null);
        SoundMuteBtn mute = sound.gameObject.AddComponent<SoundMuteBtn>();
        mute.soundActiveIcon = Label(sound.transform, "Off", "ID_SOUND_OFF").gameObject;
        sound.onClick.AddListener(mute.OnMuteBtnClick);
        Label(settings.transform, "Language", "ID_LANGUAGE");
        AddLanguageBtn(settings, "English", "ID_ENGLISH", "ENG");
        AddLanguageBtn(settings, "Russian", "ID_RUSSIAN", "RUS");
        Btn(settings.transform, "Back", "ID_BACK", settings.OnBackBtnClick);

        RateMeScreen rate = MakeScreen<RateMeScreen>("RateMe");
        Label(rate.transform, "Text", "ID_RATE_ME");
        Btn(rate.transform, "Never", "ID_NEVER", rate.OnNeverBtnClick);
        Btn(rate.transform, "Later", "ID_LATER", rate.OnLaterBtnClick);
        Btn(rate.transform, "Review", "ID_REVIEW", rate.OnReviewBtnClick);

        QuestPopup questPopup = Add<QuestPopup>("QuestPopup", prefabs);
        // The quest popup template carries a DeactivateAfterTime with a 3 second lifetime and
        // destroy set.
        DeactivateAfterTime lifetime = questPopup.gameObject.AddComponent<DeactivateAfterTime>();
        lifetime.lifeDuration = 3f;
        lifetime.destroy = true;
        Label(questPopup.transform, "Title", "ID_QUEST_DONE");
        questPopup.oldQuestTextField = Label(questPopup.transform, "OldQuest", null);
        questPopup.scoreRewardField = Label(questPopup.transform, "Reward", null);
        Label(questPopup.transform, "NewLabel", "ID_NEW_QUEST");
        questPopup.newQuestTextField = Label(questPopup.transform, "NewQuest", null);

        InterfaceManager ui = Add<InterfaceManager>("Interface");
        // Nine screens in build order, so defaultScreenIndex 0 selects the main menu; the quest
        // popup template is handed over with them.
        ui.screens = new UIScreen[] { menu, gdpr, game, pause, over, shop, bank, settings, rate };
        ui.defaultScreenIndex = 0;
        ui.questPopupPref = questPopup;
    }

    static ShopItem ShopItemPrefab()
    {
        // The item button is made without a handler because OnItemBtnClick belongs to the ShopItem
        // added next; the listener is attached once that component exists.
        Button button = Btn(prefabs, "Item", null, null);
        ShopItem item = button.gameObject.AddComponent<ShopItem>();
        button.onClick.AddListener(item.OnItemBtnClick);
        item.titleField = Label(item.transform, "Title", null);
        item.price = Add<Price>("Price", item.transform);
        item.price.priceIcon = Add<Image>("Icon", item.price.transform);
        item.price.priceValue = Label(item.price.transform, "Value", null);
        // Both coin sprites exist only by name; View prints an Image's sprite name in angle
        // brackets.
        item.price.simpleCoin = MakeSprite("coins");
        item.price.proCoin = MakeSprite("pro coins");
        item.highlighter = item.gameObject.AddComponent<Highlighter>();
        // The item's own Image is the base background and a child Image the highlight; the
        // highlight starts inactive, so it and its In Use label stay hidden, and View's walk skips
        // them, until something activates that object.
        item.highlighter.baseBackground = item.gameObject.AddComponent<Image>();
        item.highlighter.highlighterBackground = Add<Image>("InUse", item.transform);
        item.highlighter.highlighterBackground.gameObject.SetActive(false);
        Label(item.highlighter.highlighterBackground.transform, "Text", "ID_IN_USE");
        return item;
    }

    static BankItem BankItemPrefab()
    {
        // Same deferred listener as the shop item: OnBuyBtnClick belongs to the BankItem added
        // next.
        Button button = Btn(prefabs, "Pack", null, null);
        BankItem item = button.gameObject.AddComponent<BankItem>();
        button.onClick.AddListener(item.OnBuyBtnClick);
        // The Animator goes on before BankItemAnimator; View reads its succeed and fail bools
        // wherever a BankItemAnimator is present.
        item.gameObject.AddComponent<Animator>();
        item.bankItemAnimator = item.gameObject.AddComponent<BankItemAnimator>();
        item.bankProductBase = Add<BankItemProductBase>("Base", item.transform);
        item.bankProductBase.productCountField = Label(item.bankProductBase.transform, "Count", null);
        item.bankProductBase.productIcon = Add<Image>("Icon", item.bankProductBase.transform);
        item.bankProductInfo = Add<BankItemProductInfo>("Info", item.transform);
        item.bankProductInfo.titleField = Label(item.bankProductInfo.transform, "Title", null);
        item.bankProductInfo.descriptionField = Label(item.bankProductInfo.transform, "Description", null);
        // priceIcon holds the GameObject, so its sprite is set through GetComponent on the Image
        // just created.
        item.bankProductInfo.priceIcon = Add<Image>("PriceIcon", item.bankProductInfo.transform).gameObject;
        item.bankProductInfo.priceIcon.GetComponent<Image>().sprite = MakeSprite("pro coins");
        item.bankProductInfo.priceField = Label(item.bankProductInfo.transform, "Price", null);
        return item;
    }

    static void Money(Transform screen)
    {
        MoneyPanel money = Add<MoneyPanel>("MoneyPanel", screen);
        // Update period of 0.1 for the money panel.
        money.updatePeriod = 0.1f;
        Label(money.transform, "CoinsLabel", "ID_COINS");
        money.simpleMoneyField = Label(money.transform, "Coins", null);
        Label(money.transform, "ProLabel", "ID_PRO_COINS");
        money.proMoneyField = Label(money.transform, "Pro", null);
    }

    static void AddLanguageBtn(SettingsScreen settings, string name, string id, string header)
    {
        // The lambda captures this call's header, so the English button passes ENG and the Russian
        // button passes RUS.
        Btn(settings.transform, name, id, () => settings.OnLanguageBtnClick(header));
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // SetParent with worldPositionStays false keeps the new object's local transform, so
            // positions set afterwards through At are relative to the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject At(string name, Transform parent, float x, float y)
    {
        GameObject go = Obj(name, parent);
        // z is always 0, and with a null parent the local position is also the world position.
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // Returns the added component rather than the object, so callers can set its fields
        // straight away; the object carries only the given name and this component.
        return Obj(name, parent).AddComponent<T>();
    }

    // A text; translated by a LocalizedObject when it has an id.
    static Text Label(Transform parent, string name, string id)
    {
        Text text = Add<Text>(name, parent);
        // With a null id no LocalizedObject is added, so the text keeps whatever is assigned to
        // it.
        if (id != null)
        {
            text.gameObject.AddComponent<LocalizedObject>().fields = new[]
            {
                new LocalizedObject.LocalizedField { ID = id, localizedTextField = text }
            };
        }
        return text;
    }

    static Button Btn(Transform parent, string name, string id, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        // A button's caption is a child named Label, created only when an id is given; the item
        // templates pass null and fill their texts through their own components' fields.
        if (id != null)
        {
            Label(button.transform, "Label", id);
        }
        // A null onClick lets callers attach a handler that belongs to a component added after the
        // button exists.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static T MakeScreen<T>(string name) where T : UIScreen
    {
        // Screens are built under the prefabs root, each with an Animator added first; View reads
        // that Animator's shown bool, so a screen without one would make View's check throw.
        GameObject go = Obj(name, prefabs);
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    // Unity's serializer fills private [SerializeField] fields from the scene file; this does it for the builder.
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields reachable from the object's runtime type are found, and
        // private fields of a base class are not; a missing name makes GetField return null, and
        // both that and a value of the wrong type make the call throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static AudioClip Clip(string name)
    {
        // 4410 samples of one channel at 44100 Hz make a clip 0.1 seconds long; false asks for a
        // clip that is not streamed.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    static Sprite MakeSprite(string name)
    {
        // Only the name is set, and that name is what View prints for an Image.
        return new Sprite { name = name };
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        // Each asset is a fresh in-memory ScriptableObject; for shop items its name later forms
        // the purchase prefs key.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static Quest MakeQuest(QuestType type, string titleCode, int min, int max, bool session)
    {
        // Named Quest followed by the type, e.g. QuestHoldTimeSession; min and max are stored
        // exactly as given.
        Quest quest = Asset<Quest>("Quest" + type);
        quest.type = type;
        quest.titleCode = titleCode;
        quest.minValue = min;
        quest.maxValue = max;
        quest.sessionValue = session;
        quest.scoreReward = 50;
        return quest;
    }

    static AchValue Ach(AchType type, bool session, params int[] levels)
    {
        AchValue value = Asset<AchValue>("Ach" + type);
        value.type = type;
        // ToUpperInvariant keeps the key the same on every culture, e.g. HoldBirdsAT becomes
        // ACH_HOLDBIRDSAT.
        value.prefsKey = "ACH_" + type.ToString().ToUpperInvariant();
        value.sessionValue = session;
        value.levelValues = levels;
        return value;
    }

    /// <summary>
    /// Generic over the item type, so SkinItem, BoardItem and Pack get their own asset type back
    /// after the shared fields are set.
    /// </summary>
    static T Item<T>(T item, string titleID, PaymentType payment, int price) where T : ScrOb_ShopItem
    {
        item.titleID = titleID;
        item.paymentType = payment;
        item.price = price;
        return item;
    }

    static ScrOb_ShopItemSkin SkinItem(SkinType type, string titleID, PaymentType payment, int price)
    {
        ScrOb_ShopItemSkin item = Item(Asset<ScrOb_ShopItemSkin>("Skin" + type), titleID, payment, price);
        item.skinType = type;
        // Each skin prefab is its own object under the prefabs root, named like its asset and
        // carrying both CharacterSkin and SkinPoints.
        item.skinPref = Obj("Skin" + type, prefabs);
        CharacterSkin skin = item.skinPref.AddComponent<CharacterSkin>();
        skin.type = type;
        // Every skin gets its own generated shout clip.
        skin.shoutSFX = Clip("shout");
        Obj("Body", skin.transform).AddComponent<Animator>();
        SkinPoints points = item.skinPref.AddComponent<SkinPoints>();
        // Attachment points in the skin's local units: head at y 2.4, shoulders at x ±0.5 and y
        // 1.8, legs at x ±0.3 and y 0.5.
        points.head = At("Head", skin.transform, 0f, 2.4f).transform;
        points.leftShoulder = At("LeftShoulder", skin.transform, -0.5f, 1.8f).transform;
        points.rightShoulder = At("RightShoulder", skin.transform, 0.5f, 1.8f).transform;
        points.leftLeg = At("LeftLeg", skin.transform, -0.3f, 0.5f).transform;
        points.rightLeg = At("RightLeg", skin.transform, 0.3f, 0.5f).transform;
        return item;
    }

    static ScrOb_ShopItemBoard BoardItem(BoardSkinType type, string titleID, PaymentType payment, int price)
    {
        ScrOb_ShopItemBoard item = Item(Asset<ScrOb_ShopItemBoard>("Board" + type), titleID, payment, price);
        item.boardSkinType = type;
        // A board prefab is just a named object under the prefabs root with a SpriteRenderer.
        item.boardPref = Obj("Board" + type, prefabs);
        item.boardPref.AddComponent<SpriteRenderer>();
        return item;
    }

    static ScrOb_BankItem Pack(string name, string titleID, PaymentType payment, int price, int coins, string inAppCode)
    {
        ScrOb_BankItem item = Item(Asset<ScrOb_BankItem>(name), titleID, payment, price);
        // The description id is derived from the title id, so ID_PACK_COINS_SMALL gets
        // ID_PACK_COINS_SMALL_DESC.
        item.descriptionID = titleID + "_DESC";
        item.moneyCount = coins;
        item.inAppCode = inAppCode;
        return item;
    }

    static BirdPoint Point(float influence, int clockwise)
    {
        return new BirdPoint { influence = influence, clockwise = clockwise };
    }

    static GameObject BirdSkin(string name)
    {
        BirdSkinController skin = Add<BirdSkinController>(name, prefabs);
        // Each bird skin has Seat and Fly children, each with its own SpriteRenderer, referenced
        // as seatState and flyState.
        skin.seatState = Obj("Seat", skin.transform);
        skin.flyState = Obj("Fly", skin.transform);
        skin.seatState.AddComponent<SpriteRenderer>();
        skin.flyState.AddComponent<SpriteRenderer>();
        return skin.gameObject;
    }

    static MotivationSet Motivation(MotivationSet.MotivationSetType type, string key)
    {
        return new MotivationSet { type = type, phraseIDs = new[] { "ID_MOTIVATION_" + key + "_1", "ID_MOTIVATION_" + key + "_2" } };
    }
}

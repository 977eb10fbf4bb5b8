/*
 * Unit tests that drive the game's rule classes directly and assert their outcomes: level
 * thresholds, quest picking and targets, localization parsing and fallback, purchases, rate-me
 * triggers, achievement levels, sound overlap and the no-ads mode. Most tests build their objects
 * through G.Make and read static state afterwards, so the order of calls inside each test matters.
 * Some tests call G.Restart partway and then check which values are still there, such as
 * experience, language or the review flag. Tests that change process-wide settings (culture, the
 * store answer flag) put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so G.Fresh runs before each one.
    /// </summary>
    public RuleTests()
    {
        G.Fresh();
    }

    [Fact]
    public void LevelTableGrowsByStepAndEndsAtTheLastLevel()
    {
        LevelManager lm = G.Make<LevelManager>();
        // levels start at 0, 500, 1300, 2400, ... the last (30th) at 136300
        Assert.Equal(new[] { 1, 1, 2, 2, 3, 4, 29, 30 },
            new[] { 0, 499, 500, 1299, 1300, 2400, 136299, 136300 }.Select(s => lm.GetLevelFromScores(s)));
        lm.AddPlayerExperience(700);
        // 700 lies between 500 and 1300, so the level is 2 and progress is (700 - 500) / (1300 -
        // 500) = 200 / 800 = 0.25.
        Assert.Equal((2, 1300, 0.25f), (lm.GetLevel(), lm.GetNextLevelExperience(), lm.GetLevelScoresNormalized()));
        G.Restart();
        lm = G.Make<LevelManager>();
        Assert.Equal(700, LevelManager.playerExperienceScores);
        lm.AddPlayerExperience(136300 - 700);
        // At the last level the next threshold is the 9999999 cap and progress is pinned at 1.
        Assert.Equal((30, 9999999, 1f, 9999999 - 136300),
            (lm.GetLevel(), lm.GetNextLevelExperience(), lm.GetLevelScoresNormalized(), lm.GetScoresToNextLevel()));
    }

    [Fact]
    public void RandomQuestSkipsTheExceptedTypeAndItsAntagonist()
    {
        // 500 draws over seven values are expected to hit every allowed type, so the set of
        // results shows exactly which types can come out.
        void Check(QuestType except, params QuestType[] never)
        {
            var got = new SortedSet<QuestType>();
            for (int i = 0; i < 500; i++)
                got.Add(QuestRandomizer.GetRandomQuestTypeExcept(except));
            Assert.Equal(Enumerable.Range(1, 7).Select(i => (QuestType)i).Except(never), got);
        }
        // Excepting None leaves all seven types, 1 to 7, possible.
        Check(QuestType.None);
        Check(QuestType.HoldTimeSession, QuestType.HoldTimeSession, QuestType.HoldTimeTotal);
        Check(QuestType.HoldBirdsSession, QuestType.HoldBirdsSession, QuestType.HoldBirdsTotal);
        Check(QuestType.KickBirdsSession, QuestType.KickBirdsSession, QuestType.KickBirdsTotal);
        // BalanceCount removes only itself, because it has no session or total pair.
        Check(QuestType.BalanceCount, QuestType.BalanceCount);
    }

    [Fact]
    public void QuestTargetsIncludeTheMaximumAndOnlySessionQuestsReset()
    {
        Quest q = ScriptableObject.CreateInstance<Quest>();
        q.minValue = 2;
        q.maxValue = 3;
        var targets = new SortedSet<int>();
        for (int i = 0; i < 200; i++)
            targets.Add(q.GetRandomTargetValue());
        // Seeing 3 among the results shows that maxValue itself can be drawn.
        Assert.Equal(new[] { 2, 3 }, targets);
        q.SetInfo(new QuestSaveData { targetValue = 2, currentValue = 1 });
        Assert.False(q.isComplete);
        // One Register raises the current value from 1 to the target 2, which completes the quest.
        q.Register();
        Assert.True(q.isComplete);
        q.Reset();
        // A quest that is not session-bound keeps its progress through Reset.
        Assert.Equal("2 / 2", q.GetValueString());
        q.sessionValue = true;
        q.Reset();
        Assert.Equal("0 / 2", q.GetValueString());
    }

    static LocalizationProperties EnglishAndRussian()
    {
        LocalizationProperties props = G.Make<LocalizationProperties>();
        props.languageHeaderCorrelations = new[]
        {
            new LanguageHeaderCorrelation { header = "ENG", language = SystemLanguage.English },
            new LanguageHeaderCorrelation { header = "RUS", language = SystemLanguage.Russian },
        };
        return props;
    }

    [Fact]
    public void CsvRowsKeepQuotedCommasAndBadRowsBecomeEmpty()
    {
        EnglishAndRussian();
        // Only ID_A has exactly the header's three quoted fields. ID_B has too few, ID_D too many,
        // one row has no quotes and ID_C has only its id.
        string csv = "\"Language\",\"RUS\",\"ENG\"\n\"ID_A\",\"один**два\",\"one, two\"\n\"ID_B\",\"only\"\n\"ID_D\",\"1\",\"2\",\"3\"\nno quotes\n\"ID_C\"";
        LocalizationEntry[] e = LocalizationParser.GetEntriesFromDownloadedText(csv);
        Assert.Equal(new[] { "ID_A", "EMPTY", "EMPTY", "EMPTY", "EMPTY" }, e.Select(x => x.ID));
        // The "**" in a cell turns into a line break. A language that is not in the table gives
        // the ID followed by "_EMPTY".
        Assert.Equal(("один\nдва", "one, two", "ID_A_EMPTY"),
            (e[0].GetWord(SystemLanguage.Russian), e[0].GetWord(SystemLanguage.English), e[0].GetWord(SystemLanguage.German)));
        // A header row with no data rows gives an empty array.
        Assert.Empty(LocalizationParser.GetEntriesFromDownloadedText("\"Language\",\"ENG\""));
    }

    [Fact]
    public void PurchaserRefusesWhenNotReadyOrUnknown()
    {
        Purchaser p = G.Make<Purchaser>();
        var answers = new List<string>();
        p.OnPurchaseComplete += (code, ok) => answers.Add(code + "=" + ok);
        // A purchase before Initialize still raises the event, with false.
        p.Purchase("coins");
        Assert.Equal("00.0$", p.GetProductPrice("coins"));
        p.Initialize(new[] { "coins" }, new[] { "noads" });
        p.Purchase("missing");
        Assert.Equal(new[] { "coins=False", "missing=False" }, answers);
    }

    [Fact]
    public void PaidPurchaseSucceedsUnlessOwnedOrBusy()
    {
        Purchaser p = G.Make<Purchaser>();
        var answers = new List<string>();
        p.OnPurchaseComplete += (code, ok) => answers.Add(code + "=" + ok);
        p.Initialize(new[] { "coins" }, new[] { "noads" });
        UnityPurchasing.answerPaid = true;
        try
        {
            p.Purchase("coins");
            p.Purchase("noads");
            p.Purchase("noads");
            // Setting the private field by reflection makes it look as if a purchase is still
            // waiting for the store, so the next request is refused.
            typeof(Purchaser).GetField("purchasingItemCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(p, "noads");   // a purchase still waiting for the store
            p.Purchase("coins");
        }
        finally
        {
            // The store flag is put back in finally so that later tests do not get paid answers.
            UnityPurchasing.answerPaid = false;
        }
        // The second noads request fails because that item is already owned. The last coins
        // request fails only because another purchase is still in progress.
        Assert.Equal(new[] { "coins=True", "noads=True", "noads=False", "coins=False" }, answers);
    }

    [Fact]
    public void TimeStringsPadMinutesAndSeconds()
    {
        // 6000 s is 100 minutes, so the minutes field is not capped at two digits.
        foreach (var (seconds, text) in new[] { (5, "00:05"), (6000, "100:00") })
        {
            PlayerPrefs.SetInt("BALANCING_TIME_RECORD", seconds);
            Assert.Equal(text, G.Make<BalanceTimer>().GetRecordBalancingTimeString());
        }
    }

    [Fact]
    public void AchievementLevelsRiseOneACallAndSessionValuesKeepOnlyTheirLevel()
    {
        AchValue a = ScriptableObject.CreateInstance<AchValue>();
        a.prefsKey = "A";
        a.levelValues = new[] { 3, 5 };
        Assert.False(a.IncrementValue(2));
        // 9 passes both thresholds, 3 and 5, but the call raises the level only to 1.
        Assert.True(a.SetValue(9));
        Assert.Equal(1, a.level);
        // A zero increment still moves the level to 2, since the value 9 already meets 5.
        Assert.True(a.IncrementValue(0));
        // The value grows to 109, but with no third threshold the call reports false.
        Assert.False(a.IncrementValue(100));
        a.value = a.level = 0;
        // Load brings back 109 and level 2 from PlayerPrefs after the fields were zeroed.
        a.Load();
        Assert.Equal((109, 2), (a.value, a.level));
        a.Reset(false);
        Assert.Equal((0, 0, 0), (a.level, PlayerPrefs.GetInt("A"), PlayerPrefs.GetInt("A_level")));

        AchValue s = ScriptableObject.CreateInstance<AchValue>();
        s.prefsKey = "S";
        s.sessionValue = true;
        s.levelValues = new[] { 1 };
        Assert.True(s.IncrementValue(1));
        // A session value reaches level 1 without writing its value key.
        Assert.False(PlayerPrefs.HasKey("S"));
        s.Reset(false);
        // Reset(false) on a session value clears the value but keeps the level. Reset(true) also
        // clears the stored level.
        Assert.Equal((0, 1), (s.value, s.level));
        s.Reset(true);
        Assert.Equal(0, PlayerPrefs.GetInt("S_level"));
    }

    [Fact]
    public void RateMeWantsAMinuteSinceLastShowAndFortySecondsOfPlay()
    {
        var info = new RateMeScreenLoaderInfo();
        // Each call resets the screen info and stores the last-shown time as an invariant-culture
        // string, 'secondsAgo' seconds in the past.
        void Shown(int secondsAgo)
        {
            info.Reset();
            PlayerPrefs.SetString("RATE_ME_DATE_TIME", DateTime.Now.AddSeconds(-secondsAgo).ToString(CultureInfo.InvariantCulture));
        }
        Shown(300);
        Host.Frame(30f);
        RateMeScreenLoaderInfo.SetNeedByLevel(5);
        Assert.False(RateMeScreenLoaderInfo.needToShow);   // under 40 s of play
        // This frame brings play time to 41 s, above the 40 s minimum.
        Host.Frame(11f);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The reset runs under a culture with another calendar and the check under en-US. The
            // stored time must still read as recent.
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            info.Reset();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.False(RateMeScreenLoaderInfo.didNotShowLongTime);   // shown just now, under another culture
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Shown(30);
        RateMeScreenLoaderInfo.SetNeedByLevel(5);
        Assert.False(RateMeScreenLoaderInfo.didNotShowLongTime);
        Shown(300);
        RateMeScreenLoaderInfo.SetNeedByLevel(1);
        // None of the triggers in this block fires. Level 1, records (0, 20) and (5, 15), a 700
        // SimpleMoney skin and any RealMoney skin all leave needToShow false.
        RateMeScreenLoaderInfo.SetNeedByNewRecord(0, 20);
        RateMeScreenLoaderInfo.SetNeedByNewRecord(5, 15);
        RateMeScreenLoaderInfo.SetNeedByPurchasingSkin(700, PaymentType.SimpleMoney);
        RateMeScreenLoaderInfo.SetNeedByPurchasingSkin(9999, PaymentType.RealMoney);
        Assert.False(RateMeScreenLoaderInfo.needToShow);
        // 701 SimpleMoney is the first skin price here that fires. A later non-firing call does
        // not clear the flag.
        RateMeScreenLoaderInfo.SetNeedByPurchasingSkin(701, PaymentType.SimpleMoney);
        RateMeScreenLoaderInfo.SetNeedByLevel(0);
        Assert.True(RateMeScreenLoaderInfo.needToShow);    // stays until shown
        info.Reset();
        Assert.False(RateMeScreenLoaderInfo.needToShow || RateMeScreenLoaderInfo.didNotShowLongTime);
        var wants = new List<bool>();
        foreach (Action need in new Action[]
        {
            () => RateMeScreenLoaderInfo.SetNeedByLevel(2),
            () => RateMeScreenLoaderInfo.SetNeedByNewRecord(1, 16),
            () => RateMeScreenLoaderInfo.SetNeedByPurchasingSkin(1, PaymentType.ProMoney),
        })
        {
            // Each trigger is tried on its own after a fresh Shown(300): level 2, record (1, 16)
            // and any ProMoney skin all fire.
            Shown(300);
            need();
            wants.Add(RateMeScreenLoaderInfo.needToShow);
        }
        Assert.Equal(new[] { true, true, true }, wants);
        info.RememberThatReviewWasDone();
        G.Restart();
        // A new instance reads the review flag back after the restart.
        new RateMeScreenLoaderInfo().Initialize();
        Assert.True(RateMeScreenLoaderInfo.reviewWasDone);
    }

    [Fact]
    public void OldLocalizationReadsNineColumnsUpToABadRowAndFallsBackOffline()
    {
        // The bad row has two fields. LATE comes after it, so LATE is never loaded, and GetWord
        // returns the key itself for LATE, as it does for HI before any text is loaded.
        string Csv(string w) => "ID,ENG,RUS,CHN,KOR,JPN,ESP,FRA,GER\nHI," + w + "," + w + "ru,c,k,j,e,f,g\nbad,row\nLATE,a,b,c,d,e,f,g,h";
        string online = Path.GetTempFileName();
        File.WriteAllText(online, Csv("web"));
        Localization Start(string url)
        {
            var go = new GameObject("loc");
            // Unity runs a component's start-up code only when its object becomes active. The
            // object stays inactive until the file, URL and language settings are filled in.
            go.SetActive(false);
            Localization l = go.AddComponent<Localization>();
            l.localizatorFile = new TextAsset(Csv("file"));
            l.serverDictionaryURL = url;
            l.systemLanguageDefault = false;
            go.SetActive(true);
            return l;
        }
        int changed = 0;
        Localization.OnLanguageChanged += () => changed++;
        // A file URI to the temp file stands as the server URL.
        Localization loc = Start(new Uri(online).AbsoluteUri);
        Assert.Equal("HI", loc.GetWord("HI"));
        G.Until(() => changed > 0);
        Assert.Equal(("web", "LATE"), (loc.GetWord("HI"), loc.GetWord("LATE")));
        loc.language = Language.Russuan;
        Host.Frame(0.1f);
        // Choosing Russian raises the event a second time, switches words to the Russian column
        // and stores 1 under "Language".
        Assert.Equal((2, "webru", 1), (changed, loc.GetWord("HI"), PlayerPrefs.GetInt("Language")));
        File.Delete(online);
        G.Restart();
        changed = 0;
        Localization.OnLanguageChanged += () => changed++;
        // With the online file deleted, loading falls back to the bundled TextAsset. Russian is
        // still the chosen language, so HI gives "fileru".
        loc = Start(new Uri(online).AbsoluteUri);
        G.Until(() => changed > 0);
        Assert.Equal("fileru", loc.GetWord("HI"));
    }

    [Fact]
    public void LanguagesOutsideTheTableFallBackToEnglish()
    {
        LocalizationProperties props = EnglishAndRussian();
        // German has no header in the table, so the language, the stored name and the lookup of an
        // unknown header all become English.
        props.SetLanguage(SystemLanguage.German);
        Assert.Equal((SystemLanguage.English, "English", SystemLanguage.English),
            (LocalizationProperties.currentLanguage, PlayerPrefs.GetString("LANGUAGE"), LocalizationProperties.GetLanguageByHeader("GER")));
    }

    [Fact]
    public void ShoutWaitsUntilTheLastSoundEnds()
    {
        SFX sfx = G.Make<SFX>();
        // 4410 samples at 44100 Hz make a 0.1 s click, and the shout is 1 s long.
        sfx.clickSFX = AudioClip.Create("click", 4410, 1, 44100, false);
        AudioClip shout = AudioClip.Create("shout", 44100, 1, 44100, false);
        AudioSource audio = sfx.GetComponent<AudioSource>();
        sfx.PlayClickSFX();
        SFX.PlayIfNotPlaying(shout);
        Host.Run(0.2f);
        // The first shout was asked for while the click was playing, and 0.2 s later nothing is
        // playing, so that request was dropped.
        Assert.False(audio.isPlaying);
        SFX.PlayIfNotPlaying(shout);
        Host.Run(0.5f);
        // Asked for again after the click ended, the 1 s shout is still playing after 0.5 s.
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void WithoutAdsNoRoundWaitsAndTheRewardComesAtOnce()
    {
        G.Launch();
        ADS.instance.workMode = ADSWorkMode.WithoutADS;
        // In WithoutADS mode no round, across three calls, asks for an ad.
        Assert.Equal(new[] { false, false, false }, Enumerable.Range(0, 3).Select(i => ADSSessionTracker.instance.NeedToShowAD()));
        int rate = ScoresToMoneyConverter.instance.scoresToMoneyExchangeRate;
        ADS.instance.ShowUnskippedVideo(ADSResult.DoubleMoneyReward);
        // The reward halves the scores-to-money rate at once, using integer division, and G.Log
        // gets no "Ad shown" entry.
        Assert.Equal(rate / 2, ScoresToMoneyConverter.instance.scoresToMoneyExchangeRate);
        Assert.DoesNotContain("Ad shown", G.Log);
    }
}

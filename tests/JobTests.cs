using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of the game, through MainScene as the example builds it.
public class JobTests : IDisposable
{
    /// <summary>
    /// Each test plays the game through its own scenes and screens with the G helpers. A launch
    /// resets the engine and the game's statics, clicks go through the on-screen buttons, and
    /// Host.Run or Host.Frame move game time forward. State is read back through statics, singleton
    /// instances and, for private members, reflection with G.Get and G.Set. Tests share those
    /// statics, so they rely on the assembly-wide setting in the fixture that stops them from
    /// running in parallel.
    /// </summary>
    public void Dispose()
    {
        // xUnit disposes each test's instance after the test. Releasing the axis here means an
        // axis left held by a Balance or TipOver that threw cannot carry over into the next test.
        Input.SetAxis("Horizontal", 0f);
        // Any "Exception" text the engine wrote to standard error since the last Fresh fails the
        // test, even when all of its asserts passed.
        Assert.DoesNotContain("Exception", G.Log);
    }

    /// <summary>
    /// Leaving the main menu and coming back is how the rate-me test triggers its check on return
    /// to the menu. Click results are ignored here, so a button that is not shown is skipped
    /// without failing.
    /// </summary>
    static void ToMenuAndBack()
    {
        G.Click("Shop");
        G.Click("Back");
    }

    /// <summary>
    /// The Tutorial scene is loaded directly, without G.Launch. The first tap must set the
    /// animator's swipe flag and stay in Tutorial. The second tap must switch to MainScene with the
    /// main menu shown.
    /// </summary>
    [Fact]
    public void TutorialOnFirstLaunchTwoTapsThenSkipped()
    {
        G.Fresh();
        Scenes.Register();
        SceneManager.LoadScene("Tutorial");
        Host.Run(0.25f);
        Tutorial tutorial = Object.FindObjectsOfType<Tutorial>().Single();
        Assert.False(tutorial.loadingScreen.activeSelf);
        Assert.Null(G.Click("Screen"));
        Assert.True(tutorial.GetComponent<Animator>().GetBool("swipe"));
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Null(G.Click("Screen"));
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.True(G.Shown(MainMenuScreen.instance));
        // Restart keeps PlayerPrefs, unlike Fresh. Loading Tutorial again must therefore land
        // straight in MainScene, showing that the finished tutorial is skipped on a later launch.
        G.Restart();
        Scenes.Register();
        SceneManager.LoadScene("Tutorial");
        Host.Run(0.25f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GdprGatesTheMenuUntilAgreed()
    {
        // With agreed: false no GDPR_AGREEMENT is stored, yet the menu still comes up without the
        // GDPR screen.
        G.Launch(agreed: false);
        Assert.True(G.Shown(MainMenuScreen.instance) && !G.Shown(GDPRScreen.instance));
        foreach (string button in new[] { "Play", "Shop", "Bank", "Settings" })
        {
            // Each of the four menu buttons takes the click (null), but it opens the GDPR screen
            // instead of its own screen.
            Assert.Null(G.Click(button));
            Assert.True(G.Shown(GDPRScreen.instance));
            // Closing the GDPR screen after each press starts every button from the same state.
            GDPRScreen.instance.HideAnim();
        }
        GDPRScreen.instance.ShowAnim();
        // After reopening the GDPR screen directly, none of the four target screens may have
        // opened from the earlier clicks.
        Assert.DoesNotContain(new UIScreen[] { GameScreen.instance, ShopScreen.instance, BankScreen.instance, SettingsScreen.instance }, G.Shown);
        // The Link button is expected to print the privacy URL to standard output, which G.Out
        // captures.
        Assert.Contains("Open URL: https://privacy.example/policy", G.Out(() => G.Click("Link")));
        // OK closes the screen and records the agreement, after which Settings opens normally.
        Assert.Null(G.Click("OK"));
        Assert.False(G.Shown(GDPRScreen.instance));
        Assert.Null(G.Click("Settings"));
        Assert.True(G.Shown(SettingsScreen.instance));
        // The relaunch keeps PlayerPrefs and skips setting GDPR_AGREEMENT. Bank opening at once
        // therefore shows that the OK click itself saved the agreement.
        G.Launch(fresh: false, agreed: false);
        Assert.Null(G.Click("Bank"));
        Assert.True(G.Shown(BankScreen.instance) && !G.Shown(GDPRScreen.instance));
    }

    [Fact]
    public void RoundCountsDownDriftsIsHeldAndEndsAtALimit()
    {
        G.Launch();
        GameScreen game = GameScreen.instance;
        Assert.Null(G.Click("Play"));
        Assert.True(G.Shown(game) && !G.Shown(MainMenuScreen.instance));
        // Right after Play the countdown reads 2 and Pause is not interactable.
        Assert.Equal(("2", false), (game.countdownText.text, game.pauseBtn.interactable));
        Host.Run(1f);
        // One second later it reads 1 and the swing has not moved yet.
        Assert.Equal(("1", 0f), (game.countdownText.text, G.Angle));
        Host.Run(1f);
        // After two seconds the text clears, Pause turns on, the round is playing, and the swing
        // starts drifting with no input.
        Assert.Equal(("", true, true), (game.countdownText.text, game.pauseBtn.interactable, GameManager.isPlaying));
        Assert.NotEqual(0f, G.Angle);
        // Balance steers against the tilt with axis = angle / 5, clamped to -1..1; for example, a
        // 2.5 degree tilt gives an axis of 0.5.
        G.Balance(1.5f);
        Assert.Equal("New record!", UITimer.instance.motivationPopupField.text);
        G.Balance(4f);
        Assert.Contains(UITimer.instance.motivationPopupField.text, new[] { "Not bad!", "Keep going!" });
        G.Balance(5f);
        // Balancing 1.5 + 4 + 5 = 10.5 s in total must show 10 on the timer.
        Assert.Equal("10", UITimer.instance.textField.text);
        Assert.Contains(UITimer.instance.motivationPopupField.text, new[] { "Good!", "Nice balance!" });
        // The private timeAcceleration must reach 1.4 by then, compared to three decimal places.
        Assert.Equal(1.4f, G.Get<float>(SwingBalancing.instance, "timeAcceleration"), 3);
        Assert.True(GameManager.isPlaying);
        SwingBalancing.instance.SetSkinShoutSFX(null);   // no shout near the limit: the sound at the end is the stop sound
        // TipOver holds the axis at -1 for at most 600 frames (10 s) while GameManager.isPlaying
        // stays true.
        G.TipOver();
        Assert.True(SFX.instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(G.Shown(GameOverScreen.instance) && !G.Shown(game));
        // One more frame is needed before the swing state reads Stop. The balance scale is then
        // expected at -50 with balance_side set to 1.
        Host.Frame(1 / 60f);
        Assert.Equal((SwingActualState.Stop, -50f, 1),
            (SwingState.state, game.balanceScale.value, game.balanceScale.GetComponent<Animator>().GetInteger("balance_side")));
    }

    [Fact]
    public void BirdsLandOnAFreePointWeighAndFlyAwayForScores()
    {
        // Targets of 99 keep both bird quests open, so their currentValue can be compared with the
        // bird count.
        G.Launch(() => G.SetQuests(QuestType.HoldBirdsSession, 99, QuestType.HoldBirdsTotal, 99));
        G.Play();
        // Balance for up to 60 s, stopping as soon as a bird is counted.
        G.Balance(60f, () => BalanceTimer.birdsCount > 0);
        Bird bird = Object.FindObjectsOfType<Bird>().Single(b => b.state == BirdStateMain.Seat);
        // The landing point is the BirdPoint whose transform is the bird's parent. It must have
        // left the free list, restart must be blocked, and acceleration must be 1 + influence; for
        // example, an influence of 0.3 gives 1.3.
        BirdPoint point = BirdPointManager.instance.points.Single(p => p.point == bird.transform.parent);
        Assert.DoesNotContain(point, BirdPointManager.instance.freePoints);
        Assert.False(GameManager.restartAvailable);
        Assert.Equal(1f + point.influence, G.Get<float>(SwingBalancing.instance, "acceleration"), 3);
        G.Balance(60f, () => SessionScores.birdFlyingAwayScores > 0);
        Assert.True(SessionScores.birdSeatingTimeScores > 0);
        // Fly-away scores divided by their per-bird multiple give the number of birds that left.
        // That number must match the all-time achievement and both quests.
        int away = SessionScores.birdFlyingAwayScores / SessionScores.instance.birdFlyingAwayMultiple;
        Assert.Equal((away, away, away), (AchManager.instance.holdBirdsAllTime.value,
            QuestManager.instance.GetFirstQuestData().currentValue, QuestManager.instance.GetSecondQuestData().currentValue));
        // Once five points are free again, the bird count must be 0, restart must be allowed, and
        // acceleration must be back to 1.
        G.Balance(60f, () => BirdPointManager.instance.freePoints.Count == 5);
        Assert.Equal((0, true), (BalanceTimer.birdsCount, GameManager.restartAvailable));
        Assert.Equal(1f, G.Get<float>(SwingBalancing.instance, "acceleration"), 3);
    }

    [Fact]
    public void TappingABirdKicksItAwayOnce()
    {
        G.Launch(() => G.SetQuests(QuestType.KickBirdsSession, 99, QuestType.KickBirdsTotal, 99));
        G.Play();
        // A flying bird counts only when its screen x is more than 20 px inside both edges, so a
        // tap at its position lands on it.
        bool OnScreen(Bird b)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(b.transform.position);
            return b.state == BirdStateMain.Fly && p.x > 20 && p.x < Screen.width - 20;
        }
        G.Balance(30f, () => Object.FindObjectsOfType<Bird>().Any(OnScreen));
        Bird bird = Object.FindObjectsOfType<Bird>().First(OnScreen);
        // The chosen bird is more than 20 px from the left edge, so a tap at x = 10 misses it and
        // must score no kick.
        Input.Tap(new Vector3(10, 10, 0));
        Host.Frame(1 / 60f);
        Assert.Equal(0, SessionScores.kickingBirdsScores);
        // Both taps on the bird play a sound, but the asserts below expect only one kick to count:
        // one multiple of score, and 1 on every counter.
        for (int tap = 0; tap < 2; tap++)
        {
            Input.Tap(Camera.main.WorldToScreenPoint(bird.transform.position));
            Host.Frame(1 / 60f);
            Assert.True(SFX.instance.GetComponent<AudioSource>().isPlaying);
        }
        PopupText cloud = PopupController.instance.GetComponentInChildren<PopupText>();
        Assert.Equal((SessionScores.instance.kickingBirdsMultiple, 1, 1, 1), (SessionScores.kickingBirdsScores, AchManager.instance.kickBirdsAllTime.value,
            QuestManager.instance.GetFirstQuestData().currentValue, QuestManager.instance.GetSecondQuestData().currentValue));
        Assert.Equal("Bam!", cloud.popupText.text);
        // The kicked bird keeps flying and must reach state None within 3 s.
        Assert.Equal(BirdStateMain.Fly, bird.state);
        G.Balance(3f, () => bird.state == BirdStateMain.None);
        Assert.Equal(BirdStateMain.None, bird.state);
    }

    [Fact]
    public void GameOverShowsTimeCoinsExperienceAndLevelReward()
    {
        G.Launch();
        // Experience is set 10 short of the next level, so the round's scores are expected to push
        // the player to level 2.
        int start = LevelManager.instance.GetNextLevelExperience() - 10, rate = ScoresToMoneyConverter.instance.scoresToMoneyExchangeRate;
        LevelManager.instance.AddPlayerExperience(start);
        // Clearing the recorded analytics leaves only this round's events for the checks below.
        Analytics.recordedEvents.Clear();
        G.Play();
        G.Balance(2f);
        G.TipOver();
        GameOverScreen over = GameOverScreen.instance;
        int secs = BalanceTimer.sessionBalancingTime, total = SessionScores.totalScores;
        // Round and record both show secs because the first round is also the record. The literal
        // "00:0" prefix only fits a single-digit second count.
        Assert.Equal("00:0" + secs + "/00:0" + secs, over.timeText.text);
        Assert.True(over.recordIcon.activeSelf);
        // Coins use integer division of scores by the rate; for example, 57 scores at a rate of 10
        // give 5.
        Assert.Equal((total / rate).ToString(), over.coinsReceivedField.text);
        // Menu takes the click but the menu is not shown yet, because the level reward popup comes
        // first.
        Assert.Null(G.Click("Menu"));
        Assert.False(G.Shown(MainMenuScreen.instance));
        Host.Run(2f);
        Assert.True(over.levelRewardPopup.GetComponent<Animator>().GetBool("popup"));
        // The popup's pro money reward is paid, the level field reads 2, and experience is start +
        // total.
        Assert.Equal((over.levelRewardPopup.proMoneyReward, "2", start + total), (Bank.proMoney, over.levelField.text, LevelManager.playerExperienceScores));
        Assert.Equal(LevelManager.instance.GetLevelScoresNormalized(), over.GetComponent<GameOverScreenBars>().newExperienceBar.value, 3);
        Assert.Contains(Analytics.recordedEvents, e => e.Key == "PlayerLevel" && (int)e.Value["Level"] == 2);
        Assert.Contains(Analytics.recordedEvents, e => e.Key == "Session time" && (int)e.Value["time"] == secs);
        // Repeat starts the next round at once, and the coins of the first round are already in
        // the bank.
        Assert.Null(G.Click("Repeat"));
        Assert.True(G.Shown(GameScreen.instance) && !G.Shown(over));
        Assert.Equal(total / rate, Bank.simpleMoney);
        Host.Run(2f);
        Assert.True(GameManager.isPlaying);
    }

    [Fact]
    public void LevelUpWhenTheRoundLandsExactlyOnTheNextLevel()
    {
        G.Launch();
        // Experience sits 50 short of the next level, and 50 objective scores land exactly on the
        // boundary. The game-over screen is then shown directly, with no round played.
        LevelManager.instance.AddPlayerExperience(LevelManager.instance.GetNextLevelExperience() - 50);
        SessionScores.instance.AddDoneObjectivesScores(50);
        GameOverScreen.instance.ShowAnim();
        GameOverScreen.instance.ShowTransite();
        Host.Run(3f);
        // Reaching the boundary exactly must count as a level-up and pay the pro reward.
        Assert.Equal((2, GameOverScreen.instance.levelRewardPopup.proMoneyReward), (LevelManager.instance.GetLevel(), Bank.proMoney));
    }

    [Fact]
    public void WatchingTheVideoDoublesTheRoundsCoins()
    {
        G.Launch();
        int rate = ScoresToMoneyConverter.instance.scoresToMoneyExchangeRate;
        G.Play();
        G.Balance(3f);
        G.TipOver();
        Host.Run(2f);
        int total = SessionScores.totalScores;
        GameOverScreen over = GameOverScreen.instance;
        Assert.Null(G.Click("DoubleCoins"));
        // The video is expected to write "Ad shown" to the engine log.
        Assert.Contains("Ad shown", G.Log);
        // Watching halves the rate, so coins become total / (rate / 2). For example, 57 scores at
        // rate 10 give 57 / 5 = 11 instead of 5. With integer division this is not always exactly
        // twice.
        Assert.Equal(((total / (rate / 2)).ToString(), false), (over.coinsReceivedField.text, over.doubleMoneyBtn.interactable));
        // The button is no longer interactable, so a second click is refused.
        Assert.NotNull(G.Click("DoubleCoins"));
        Assert.Null(G.Click("Menu"));
        Assert.Equal(total / (rate / 2), Bank.simpleMoney);
        G.Play();
        // Starting the next round must restore the original exchange rate.
        Assert.Equal(rate, ScoresToMoneyConverter.instance.scoresToMoneyExchangeRate);
    }

    [Fact]
    public void EveryThirdRoundStartsAfterAVideo()
    {
        G.Launch();
        var videos = new List<bool>();
        for (int round = 1; round <= 3; round++)
        {
            // Splitting the log on "Ad shown" gives one more piece than there are occurrences.
            // Comparing the count before and after the click tells whether this click showed a
            // video.
            int before = G.Log.Split("Ad shown").Length;
            Assert.Null(G.Click(round == 1 ? "Play" : "Repeat"));
            videos.Add(G.Log.Split("Ad shown").Length > before);
            // Right after the click the countdown is running, so the round is not playing yet; two
            // seconds later it is.
            Assert.False(GameManager.isPlaying);
            Host.Run(2f);
            Assert.True(GameManager.isPlaying);
            G.TipOver();
            Host.Run(2f);
        }
        // Of three rounds, only the third is expected to start after a video.
        Assert.Equal(new[] { false, false, true }, videos);
    }

    [Fact]
    public void PauseShowsQuestsContinueCountsDownMenuStops()
    {
        G.Launch();
        G.Play();
        G.Balance(1f);
        Assert.Null(G.Click("Pause"));
        PauseScreen pause = PauseScreen.instance;
        Quest q1 = QuestManager.instance.GetFirstQuestData(), q2 = QuestManager.instance.GetSecondQuestData();
        Assert.True(G.Shown(pause) && !G.Shown(GameScreen.instance));
        // Pause stops time (timeScale 0) and lists both quests' titles and progress strings.
        Assert.Equal((0f, q1.GetTitle(), q1.GetValueString(), q2.GetTitle(), q2.GetValueString()), (Time.timeScale,
            pause.questField1.title.text, pause.questField1.value.text, pause.questField2.title.text, pause.questField2.value.text));
        float angle = G.Angle;
        int secs = BalanceTimer.sessionBalancingTime;
        // While paused, three seconds of host time must change neither the swing angle nor the
        // balancing time.
        Host.Run(3f);
        Assert.Equal((angle, secs), (G.Angle, BalanceTimer.sessionBalancingTime));
        Assert.Null(G.Click("Continue"));
        Assert.True(G.Shown(GameScreen.instance) && !G.Shown(pause));
        // Continue restarts the countdown with time still stopped, and the scale is back to 1
        // after two seconds.
        Assert.Equal(("2", 0f), (GameScreen.instance.countdownText.text, Time.timeScale));
        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        G.Balance(1.5f);
        Assert.True(BalanceTimer.sessionBalancingTime > secs);
        Assert.Null(G.Click("Pause"));
        // Menu from pause ends the round. Time then runs at scale 1, but balancing time stays
        // frozen and the swing rests at 0.
        Assert.Null(G.Click("Menu"));
        Assert.True(G.Shown(MainMenuScreen.instance) && !G.Shown(pause));
        secs = BalanceTimer.sessionBalancingTime;
        Host.Run(3f);
        Assert.Equal((1f, secs, 0f), (Time.timeScale, BalanceTimer.sessionBalancingTime, G.Angle));
    }

    /// <summary>
    /// Next(min, max) always returns max - 1, the largest value in the range. Only this overload is
    /// changed.
    /// </summary>
    class Highest : System.Random
    {
        public override int Next(int minValue, int maxValue)
        {
            return maxValue - 1;
        }
    }

    [Fact]
    public void QuestCompletesRewardsIsReplacedAndSaved()
    {
        G.Launch(() => G.SetQuests(QuestType.HoldTimeSession, 2, QuestType.BalanceCount, 3));
        G.Play();
        // Every draw gives its highest value, so the re-roll draws BalanceCount, the second quest's type.
        FieldInfo draws = typeof(UnityEngine.Random).GetField("random", BindingFlags.NonPublic | BindingFlags.Static);
        // The original generator is kept and put back in finally, so later draws are normal even
        // if Balance throws.
        object dice = draws.GetValue(null);
        draws.SetValue(null, new Highest());
        try
        {
            // 2.5 s of balancing completes the two-second HoldTimeSession quest.
            G.Balance(2.5f);
        }
        finally
        {
            draws.SetValue(null, dice);
        }
        Quest next = QuestManager.instance.GetFirstQuestData();
        QuestPopup popup = Object.FindObjectsOfType<QuestPopup>().Single();
        int reward = QuestManager.instance.quests.Single(q => q.type == QuestType.HoldTimeSession).scoreReward;
        Assert.Equal(reward, SessionScores.doneObjectivesScores);
        Assert.StartsWith("Balance in one round, seconds: ", popup.oldQuestTextField.text);
        Assert.Equal(("+" + reward + " exp", next.GetTitle()), (popup.scoreRewardField.text, popup.newQuestTextField.text));
        // The forced draw gives the second quest's type, so this checks that a duplicate quest
        // type is refused.
        Assert.NotEqual(QuestType.BalanceCount, next.type);
        // The new first quest must already be saved as JSON under FIRST_QUEST.
        Assert.Equal(JsonUtility.ToJson(next.GetInfo()), PlayerPrefs.GetString("FIRST_QUEST"));
        Host.Run(3f);
        // The quest popup must be gone within three seconds.
        Assert.Empty(Object.FindObjectsOfType<QuestPopup>());
        G.TipOver();
        G.Launch(fresh: false);
        // The one round played counts 1 of 3 for BalanceCount, and that progress must survive a
        // relaunch that keeps PlayerPrefs.
        Assert.Equal("1 / 3", QuestManager.instance.GetSecondQuestData().GetValueString());
    }

    [Fact]
    public void AchievementsLevelUpSessionValuesRestartToastsQueue()
    {
        G.Launch();
        AchManager ach = AchManager.instance;
        int first = ach.timeOneLife.levelValues[0];
        G.Play();
        // Balancing half a second past the first level value of timeOneLife raises it to level 1,
        // with value equal to that first threshold.
        G.Balance(first + 0.5f);
        Assert.Equal((first, 1, first), (ach.timeOneLife.value, ach.timeOneLife.level, ach.balanceAllTime.value));
        G.TipOver();
        Host.Run(2f);
        int secs = BalanceTimer.sessionBalancingTime;
        Assert.Null(G.Click("Repeat"));
        Host.Run(2f);
        // After Repeat the session value goes back to 0 while the level stays 1, and ACH_BALANCEAT
        // holds the finished round's seconds.
        Assert.Equal((0, 1, secs), (ach.timeOneLife.value, ach.timeOneLife.level, PlayerPrefs.GetInt("ACH_BALANCEAT")));

        // The toast is built by hand. It stays inactive while its private fields are set through
        // G.Set and is activated only afterwards.
        var go = new GameObject("Toast");
        go.SetActive(false);
        go.AddComponent<Animator>();
        Achievements_UI toast = go.AddComponent<Achievements_UI>();
        Text title = G.Make<Text>(), description = G.Make<Text>();
        G.Set(toast, "aName", title);
        G.Set(toast, "description", description);
        G.Set(toast, "icon", G.Make<Image>());
        G.Set(toast, "animClipDuration", 1f);
        G.Set(toast, "achievementDuration", 2f);
        go.SetActive(true);
        // Two Show calls in a row must queue. At 2 s, A is shown and hide is false; by 4.5 s, B is
        // shown and hide is true.
        Achievements_UI.Show(null, "A", "a");
        Achievements_UI.Show(null, "B", "b");
        Host.Run(2f);
        Assert.Equal(("A", "a", false), (title.text, description.text, go.GetComponent<Animator>().GetBool("hide")));
        Host.Run(2.5f);
        Assert.Equal(("B", "b", true), (title.text, description.text, go.GetComponent<Animator>().GetBool("hide")));
    }

    [Fact]
    public void ShopBuysWithEnoughCoinsAndSelectsOwnedItems()
    {
        G.Launch();
        // Money is one coin short of Ninja's price, and pro money exactly covers Pixel board.
        ScrOb_ShopItem cowboy = ShopBase.instance.skins[1], ninja = ShopBase.instance.skins[2], pixel = ShopBase.instance.boards[2];
        Bank.AddSimpleMoney(ninja.price - 1);
        Bank.AddProMoney(pixel.price);
        Assert.Null(G.Click("Shop"));
        Assert.True(G.Shown(ShopScreen.instance) && !G.Shown(MainMenuScreen.instance) && BaseObjects.instance.platform.activeSelf);
        ShopItem Item(int i) => ShopScreen.instance.container.GetChild(i).GetComponent<ShopItem>();
        // Owned means the item's price label is hidden, and InUse means its highlighter background
        // is active. Both read the container's first seven children, in the title order asserted
        // below.
        bool[] Owned() => Enumerable.Range(0, 7).Select(i => !Item(i).price.gameObject.activeSelf).ToArray();
        bool[] InUse() => Enumerable.Range(0, 7).Select(i => Item(i).highlighter.highlighterBackground.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "Man", "Cowboy", "Ninja", "Zombie", "Plank", "Bough", "Pixel board" },
            Enumerable.Range(0, 7).Select(i => Item(i).titleField.text));
        Assert.Equal(new[] { true, false, false, false, true, false, false }, InUse());
        foreach (string item in new[] { "Ninja", "Cowboy", "Pixel board", "Zombie" })
            Assert.Null(G.Click(item));
        Assert.Equal((ninja.price - 1 - cowboy.price, 0), (Bank.simpleMoney, Bank.proMoney));
        Assert.Equal(new[] { true, true, false, false, true, false, true }, Owned());
        // Clicking items already owned selects them, replacing the default Man and Plank.
        Assert.Null(G.Click("Cowboy"));
        Assert.Null(G.Click("Pixel board"));
        Assert.Equal((SkinType.Cowboy, BoardSkinType.Pixel), (SkinController.instance.currentSkinType, BoardSkinController.currentSkin));
        Assert.Equal(new[] { false, true, false, false, false, false, true }, InUse());
        Assert.Null(G.Click("Back"));
        Assert.True(G.Shown(MainMenuScreen.instance) && !G.Shown(ShopScreen.instance));
        // Skin, board, money and ownership must all survive a relaunch that keeps PlayerPrefs.
        G.Launch(fresh: false);
        Assert.Equal((SkinType.Cowboy, BoardSkinType.Pixel, ninja.price - 1 - cowboy.price, true),
            (SkinController.instance.currentSkinType, BoardSkinController.currentSkin, Bank.simpleMoney, ShopBase.instance.skins[1].isPurchased));
    }

    [Fact]
    public void BankSellsAProCoinPackAndTheStoreRefusesRealMoney()
    {
        G.Launch();
        ScrOb_BankItem realPack = ShopBase.instance.bankItems[0], proPack = ShopBase.instance.bankItems[1];
        // One pro coin more than the pro pack costs, so the first purchase leaves exactly 1 coin.
        Bank.AddProMoney(proPack.price + 1);
        Assert.Null(G.Click("Bank"));
        Transform items = BankScreen.instance.container;
        BankItem real = items.GetChild(0).GetComponent<BankItem>(), pro = items.GetChild(1).GetComponent<BankItem>();
        Assert.Equal(2, items.childCount);
        // The real-money pack shows its count, title and description but no price icon.
        Assert.Equal((realPack.moneyCount.ToString(), "Bag of coins", "Coins for real money", false), (real.bankProductBase.productCountField.text,
            real.bankProductInfo.titleField.text, real.bankProductInfo.descriptionField.text, real.bankProductInfo.priceIcon.activeSelf));
        Assert.Equal((proPack.moneyCount.ToString(), proPack.price.ToString(), true), (pro.bankProductBase.productCountField.text, pro.bankProductInfo.priceField.text,
            pro.bankProductInfo.priceIcon.activeSelf));
        Assert.Null(G.Click("Chest of coins"));
        Assert.Equal((proPack.moneyCount, 1, true), (Bank.simpleMoney, Bank.proMoney, pro.GetComponent<Animator>().GetBool("succeed")));
        // The second pro purchase lacks money, and the real-money pack is refused because
        // answerPaid is left false.
        Assert.Null(G.Click("Chest of coins"));
        Assert.Null(G.Click("Bag of coins"));
        Assert.Equal((proPack.moneyCount, 1, true, true), (Bank.simpleMoney, Bank.proMoney,
            pro.GetComponent<Animator>().GetBool("fail"), real.GetComponent<Animator>().GetBool("fail")));
        Assert.Null(G.Click("Back"));
        Assert.False(G.Shown(BankScreen.instance));
    }

    [Fact]
    public void RealMoneyPackPaidAddsItsCoinsEveryTime()
    {
        G.Launch();
        G.Click("Bank");
        // answerPaid makes the store report a payment, and finally puts it back so later tests see
        // refusals again.
        UnityPurchasing.answerPaid = true;
        try
        {
            G.Click("Bag of coins");
            G.Click("Bag of coins");
        }
        finally
        {
            UnityPurchasing.answerPaid = false;
        }
        // Two paid purchases must add the pack's coins twice.
        Assert.Equal(2 * ShopBase.instance.bankItems[0].moneyCount, Bank.simpleMoney);
        Assert.True(BankScreen.instance.container.GetChild(0).GetComponent<Animator>().GetBool("succeed"));
    }

    [Fact]
    public void SettingsMuteSoundAndSwitchLanguage()
    {
        G.Launch();
        Assert.Null(G.Click("Settings"));
        SoundMuteBtn mute = SettingsScreen.instance.GetComponentInChildren<SoundMuteBtn>();
        AudioSource audio = SFX.instance.GetComponent<AudioSource>();
        Assert.Null(G.Click("Sound"));
        // Sound mutes: AudioSettings.isMute, the icon and SOUND_MUTE = 1 change together, and a
        // click sound then does not play.
        Assert.Equal((true, true, 1), (AudioSettings.isMute, mute.soundActiveIcon.activeSelf, PlayerPrefs.GetInt("SOUND_MUTE")));
        SFX.instance.PlayClickSFX();
        Assert.False(audio.isPlaying);
        Assert.Null(G.Click("Sound"));
        SFX.instance.PlayClickSFX();
        Assert.Equal((false, false, true), (AudioSettings.isMute, mute.soundActiveIcon.activeSelf, audio.isPlaying));
        // The language button switches to Russian. Describe lists buttons with their labels, such
        // as Play shown as Играть.
        Assert.Null(G.Click("Русский"));
        Assert.Contains("Play \"Играть\"", View.Describe());
        Assert.Contains("[Settings] Настройки", View.Describe());
        // Muting again before leaving lets the relaunch check that both language and mute were
        // saved.
        Assert.Null(G.Click("Sound"));
        Assert.Null(G.Click("Back"));
        Assert.True(G.Shown(MainMenuScreen.instance) && !G.Shown(SettingsScreen.instance));
        G.Launch(fresh: false);
        Assert.Equal((SystemLanguage.Russian, true), (LocalizationProperties.currentLanguage, AudioSettings.isMute));
        Assert.Contains("Play \"Играть\"", View.Describe());
    }

    [Fact]
    public void DictionaryFromCsvAndAFailedDownloadFallsBackOffline()
    {
        G.Launch(() => PlayerPrefs.SetString("LANGUAGE", "Russian"));
        // With LANGUAGE saved as Russian, a known id gives its translation and an unknown id gives
        // EMPTY_EMPTY.
        Assert.Equal(("Мы используем ваши данные для показа рекламы и подсчёта игр.\nНажмите ОК, чтобы согласиться.", "EMPTY_EMPTY"),
            (LocalizationDictionary.GetWords("ID_GDPR_TEXT"), LocalizationDictionary.GetWords("ID_MISSING")));
        // A dictionary is built with an inline CSV and online loading switched on, kept inactive
        // until its fields are set.
        G.Fresh();
        var go = new GameObject("Localization");
        go.SetActive(false);
        LocalizationDictionary dictionary = go.AddComponent<LocalizationDictionary>();
        dictionary.offlineDictionaryCSV = new TextAsset("\"ID\",\"ENG\"\n\"ID_OK\",\"offline OK\"");
        dictionary.onlineGoogleSpreadsheetDictionary = true;
        dictionary.onlineSpreadsheetTitle = "sheet";
        go.SetActive(true);
        // Before loading finishes, every lookup gives NOT_INITIALIZED.
        Assert.Equal("NOT_INITIALIZED", LocalizationDictionary.GetWords("ID_OK"));
        // G points web requests at a dead local proxy, so the online sheet cannot arrive and the
        // offline CSV row is expected. Until also sleeps between frames so the background request
        // can finish.
        G.Until(() => LocalizationDictionary.isInitialized);
        Assert.Equal("offline OK", LocalizationDictionary.GetWords("ID_OK"));
    }

    [Fact]
    public void RateMeShowsOnReturnToMenuWhenDue()
    {
        G.Launch();
        RateMeScreen rate = RateMeScreen.instance;
        // The rate-me time is saved five minutes in the past, formatted with the invariant
        // culture.
        void Due() => PlayerPrefs.SetString("RATE_ME_DATE_TIME", DateTime.Now.AddMinutes(-5).ToString(CultureInfo.InvariantCulture));
        Due();
        ToMenuAndBack();
        // Even when due, a return to the menu right after launch does not show the screen; after
        // 40 s more it does.
        Assert.False(G.Shown(rate));
        Host.Run(40f);
        ToMenuAndBack();
        Assert.True(G.Shown(rate));
        // Later hides the screen, and it stays hidden on the next return until it is made due
        // again.
        Assert.Null(G.Click("Later"));
        ToMenuAndBack();
        Assert.False(G.Shown(rate));
        Due();
        ToMenuAndBack();
        Assert.True(G.Shown(rate));
        Assert.Contains("Open URL: https://reviews.example/game", G.Out(() => G.Click("Review")));
        // Review opens the store URL, hides the screen and saves RATE_ME = 1.
        Assert.Equal((false, 1), (G.Shown(rate), PlayerPrefs.GetInt("RATE_ME")));
        // A fresh launch clears RATE_ME so the Never button can be tested from the start.
        G.Launch();
        Host.Run(40f);
        Due();
        ToMenuAndBack();
        Assert.Null(G.Click("Never"));
        Due();
        ToMenuAndBack();
        // After Never the screen stays hidden even when it is due.
        Assert.False(G.Shown(RateMeScreen.instance));
    }

    [Fact]
    public void CurrentDateFromTheTimeServerElseLocalUtc()
    {
        G.Fresh();
        var got = new List<(DateTime, bool)>();
        CurrentDate.OnTimeReceived += (d, fromServer) => got.Add((d, fromServer));
        CurrentDate date = G.Make<CurrentDate>();
        // A listener on port 0 gets a free loopback port and is then stopped, so HttpListener can
        // take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using (var server = new HttpListener())
        {
            server.Prefixes.Add(url);
            server.Start();
            // /slow never answers, /odd answers in a different date format, and every other path
            // answers 25.12.2023/13:45:30.
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext c = await server.GetContextAsync();
                    if (c.Request.Url.AbsolutePath == "/slow")
                        continue;
                    byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/odd" ? "2023-12-25 13:45" : "25.12.2023/13:45:30");
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            });
            date.url = url + "GetTime.php";
            date.GetTime();
            G.Until(() => got.Count == 1);
            // The event carries only the date part (midnight) with fromServer true, while
            // CurrentDate.dateTime keeps the full time.
            Assert.Equal((new DateTime(2023, 12, 25), true), got.Single());
            Assert.Equal(new DateTime(2023, 12, 25, 13, 45, 30), CurrentDate.dateTime);
            // A 0.5 s time limit makes the unanswered /slow request fall back.
            date.timeToBreak = 0.5f;
            date.url = url + "slow";
            date.GetTime();
            G.Until(() => got.Count == 2);
            date.url = url + "odd";
            date.GetTime();
            G.Until(() => got.Count == 3);
        }
        // Port 1 on loopback has no listener, so this request fails outright.
        date.url = "http://127.0.0.1:1/GetTime.php";
        date.GetTime();
        G.Until(() => got.Count == 4);
        // Only the first answer counts as from the server. The timeout, the odd format and the
        // unreachable server each fall back to the local UTC clock.
        Assert.Equal(new[] { true, false, false, false }, got.Select(g => g.Item2));
        Assert.InRange(CurrentDate.dateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        Assert.Equal(DateTimeKind.Utc, CurrentDate.dateTime.Kind);
    }

    [Fact]
    public void MoneyPanelRecordAcrossLaunchesAndHardReset()
    {
        // PRO_MONEY is saved before launch, and the panel must show it alongside the 42 simple
        // coins added after launch.
        G.Launch(() => PlayerPrefs.SetInt("PRO_MONEY", 3));
        MoneyPanel panel = MainMenuScreen.instance.GetComponentInChildren<MoneyPanel>();
        Bank.AddSimpleMoney(42);
        Host.Run(0.2f);
        Assert.Equal(("42", "3"), (panel.simpleMoneyField.text, panel.proMoneyField.text));
        // Buying a skin gives the hard reset below an ownership to clear.
        ShopBase.instance.skins[1].Purchase();
        G.Play();
        G.Balance(3f);
        G.TipOver();
        int record = BalanceTimer.balancingTimeRecord;
        // Three seconds of balancing must record at least 3.
        Assert.True(record >= 3);
        G.Launch(fresh: false);
        Assert.Equal((record, record), (BalanceTimer.balancingTimeRecord, AchManager.instance.balanceAllTime.value));
        Cleaner.instance.HardReset();
        Assert.Equal(0, AchManager.instance.balanceAllTime.value);
        // HardReset zeroes achievements and removes every key in Cleaner's list.
        Assert.DoesNotContain(Cleaner.instance.prefKeys, PlayerPrefs.HasKey);
        G.Launch(fresh: false, agreed: false);
        // The relaunch after the reset shows an empty record, no money, no achievement and no GDPR
        // agreement.
        Assert.Equal(("00:00", 0, 0, false), (BalanceTimer.instance.GetRecordBalancingTimeString(), Bank.simpleMoney,
            AchManager.instance.balanceAllTime.value, GDPRScreen.agreementReceived));
        Assert.False(ShopBase.instance.skins[1].isPurchased);
    }

    [Fact]
    public void WorldEffectsFollowTimeAndTheSwing()
    {
        G.Launch();
        Transform cloud = Object.FindObjectsOfType<CloudMotion>().Single().transform;
        Transform hills = Object.FindObjectsOfType<ParallaxStatic>().Single().transform;
        float cloudX = cloud.position.x;
        Host.Run(1f);
        Assert.True(cloud.position.x > cloudX);
        Host.Run(30f);
        // After 31 s the cloud must still lie within -4..3.9 and not drift away, and some hill
        // must be within 3 units of x = 0.
        Assert.InRange(cloud.position.x, -4f, 3.9f);
        Assert.Contains(hills.Cast<Transform>(), h => Mathf.Abs(h.position.x) <= 3f);
        ParticleSystem sweat = Object.FindObjectsOfType<SweatController>().Single().sweat;
        ParticleSystem star = Object.FindObjectsOfType<StarGlareController>().Single().star;
        Animator rope = Object.FindObjectsOfType<HingeJointAnimController>().Single().animator;
        G.Play();
        G.Balance(1f);
        // No sweat or glare while balanced. After tipping over both play, and the rope animator's
        // angle is 1.
        Assert.False(sweat.isPlaying || star.isPlaying);
        G.TipOver();
        Host.Frame(1 / 60f);
        Assert.True(sweat.isPlaying && star.isPlaying);
        Assert.Equal(1f, rope.GetFloat("angle"), 3);
    }

    [Fact]
    public void PopupsDeactivateAfterTheirTimeAndTextEffectsPlay()
    {
        G.Launch();
        PopupController popups = PopupController.instance;
        popups.MakePopupCloud(Camera.main.transform);
        popups.MakePopupCloud(Camera.main.transform);
        Host.Run(1.1f);
        // After 1.1 s both clouds remain as children, but no active PopupText is found. The third
        // cloud keeps the child count at 2.
        Assert.Equal((2, null), (popups.transform.childCount, popups.GetComponentInChildren<PopupText>()));
        popups.MakePopupCloud(Camera.main.transform);
        Assert.Equal(2, popups.transform.childCount);

        DeactivateAfterTime later = G.Make<DeactivateAfterTime>();
        later.lifeDuration = 1f;
        CanvasGroup group = G.Make<CanvasGroup>();
        TE_PushAndSwipe effect = G.Make<TE_PushAndSwipe>();
        effect.Play(group);
        Host.Run(0.5f);
        // At 0.5 s the fade is halfway (alpha 0.5) and the 1 s object is still active; by 1.5 s it
        // is inactive.
        Assert.Equal((0.5f, true), ((float)Math.Round(group.alpha, 1), later.gameObject.activeSelf));
        Host.Run(1f);
        Assert.Equal((1f, Vector3.one, false), (group.alpha, group.transform.localScale, later.gameObject.activeSelf));
        Host.Run(1.6f);
        // 1.6 s after full view, the group has faded out and shrunk to zero.
        Assert.Equal((0f, Vector3.zero), (group.alpha, group.transform.localScale));
        CanvasGroup next = G.Make<CanvasGroup>();
        next.alpha = 0f;
        effect.Play(group);
        Host.Run(1.5f);
        // Starting the effect on another group mid-play must leave the old one hidden and show the
        // new one.
        effect.Play(next);
        Host.Run(2.5f);
        Assert.Equal((0f, 1f), (group.alpha, next.alpha));

        AnimationTrigger trigger = G.Make<AnimationTrigger>();
        var fired = new List<int>();
        trigger.OnEnimationTriggered_1.AddListener(() => fired.Add(1));
        trigger.OnEnimationTriggered_2.AddListener(() => fired.Add(2));
        trigger.OnEnimationTriggered_3.AddListener(() => fired.Add(3));
        // Each trigger method fires only its own event, in call order 3, 1, 2.
        trigger.AnimationTriggered_3();
        trigger.AnimationTriggered_1();
        trigger.AnimationTriggered_2();
        Assert.Equal(new[] { 3, 1, 2 }, fired);
    }
}

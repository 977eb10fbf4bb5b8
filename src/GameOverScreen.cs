/*
 * Results screen. ShowAnim fills the time, coins and experience bars from the session totals,
 * starts a loop that refreshes the level label, and reports the session time. ShowTransite then
 * animates the experience gain; when a level is reached it first fills the bar, registers the
 * level and shows the reward popup. Experience is added to LevelManager only after the animations,
 * and the three buttons ignore clicks until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : UIScreen
{
    public static GameOverScreen instance;
    
    [SerializeField]
    public GameOverScreenLevelReward levelRewardPopup;
    [SerializeField, Space(6)]
    public Text timeText;
    [SerializeField]
    public GameObject recordIcon;
    [SerializeField]
    public Text coinsReceivedField;    
    [SerializeField]
    public Text levelField;
    [SerializeField]
    public Button doubleMoneyBtn;

    private GameOverScreenBars experienceBars;
    /// <summary>
    /// Snapshot taken in PreSetupScreen, and ShowTransiteAsync works only from these values, not
    /// from live LevelManager totals.
    /// </summary>
    private int currentExperience;
    private int nextLevelExperience;
    private int sessionExperience;
    private bool readyForClick;

    public override void Initialize()
    {
        base.Initialize();
        experienceBars = GetComponent<GameOverScreenBars>();
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public override void ShowAnim()
    {
        PreSetupScreen();        
        StartObserveLevel();
        base.ShowAnim();
        SendTimeStatistics();
    }    

    private void PreSetupScreen()
    {
        levelRewardPopup.Hide();        
        // Re-enabled on every showing, because a double-coins click disables it.
        doubleMoneyBtn.interactable = true;

        InitializeScoreVariables();
        PreSetupBars();
        SetupTimeValue();
        SetupCoinsValue();

        readyForClick = false;
    }

    private void InitializeScoreVariables()
    {
        currentExperience = LevelManager.playerExperienceScores;
        nextLevelExperience = LevelManager.instance.GetNextLevelExperience();
        sessionExperience = SessionScores.totalScores;
    }

    private void PreSetupBars()
    {
        experienceBars.PreSetupBars();      
    }
    
    private void SetupTimeValue()
    {
        timeText.text = BalanceTimer.instance.GetSessionBalancingTimeString()
                        + "/"
                        + BalanceTimer.instance.GetRecordBalancingTimeString();

        recordIcon.SetActive(BalanceTimer.isNewRecord);
    }
    
    public void SetupCoinsValue()
    {
        coinsReceivedField.text = Bank.instance.sessionMoney.ToString();
    }

    public void ShowTransite()
    {               
        StartCoroutine("ShowTransiteAsync");    
    }
    
    private IEnumerator ShowTransiteAsync()
    {
        // For example, 80 current plus 30 session experience against 100 needed gives 110, which
        // takes the level-up branch below.
        int newExperienceScores = currentExperience + sessionExperience;

        // Read before AddPlayerExperience runs, so this is the bar position within the level the
        // session started in.
        float oldExperienceNormalized = LevelManager.instance.GetLevelScoresNormalized();        
        
        if(newExperienceScores >= nextLevelExperience)
        {
            RegisterNewLevel(newExperienceScores);

            Coroutine routineToEnd = experienceBars.ShowTransiteLevelAnimation(oldExperienceNormalized);
            yield return routineToEnd;

            // Once the bar has filled to the end, the remaining gain is animated from an empty
            // bar.
            oldExperienceNormalized = 0f;           
            ShowNewLevelPopup();
                        
        }        

        float newExperienceNormalized = LevelManager.instance.GetLevelScoresNormalizedFromScores(newExperienceScores);

        Coroutine routineToNew = experienceBars.ShowExperienceAnimation(oldExperienceNormalized, newExperienceNormalized);
        yield return routineToNew;

        LevelManager.instance.AddPlayerExperience(sessionExperience);
        readyForClick = true;
    }

    private void ShowNewLevelPopup()
    {
        levelRewardPopup.Show();
        SFX.instance.PlayNextLevelSFX();
    }

    private void RegisterNewLevel(int nextLevelExperience)
    {
        int level = LevelManager.instance.GetLevelFromScores(nextLevelExperience);
        CustomAnalitics.RegisterPlayerLevel(level);

        // Passes the level below the new one. SetNeedByLevel requires more than 1, so only
        // reaching level 3 or higher can mark the rate prompt as needed.
        RateMeScreenLoaderInfo.SetNeedByLevel(level - 1);
    }

    private void StartObserveLevel()
    {
        // Stops any level loop or transition left over from a previous showing before the new loop
        // starts.
        StopAllCoroutines();
        StartCoroutine("ObserveLevelAsync");
    }

    private IEnumerator ObserveLevelAsync()
    {
        // A single WaitForSeconds is reused. It counts scaled time, so the label refreshes every
        // 0.2 seconds of game time.
        WaitForSeconds timer = new WaitForSeconds(0.2f);

        while (true)
        {
            int level = LevelManager.instance.GetLevel();
            levelField.text = level.ToString();

            yield return timer;
        }
    }

    private void SendTimeStatistics()
    {
        CustomAnalitics.RegisterSessionTime(BalanceTimer.sessionBalancingTime);
    }

    public void OnMainMenuBtnClick()
    {
        if (readyForClick)
        {
            HideAnim();

            GameManager.instance.StopControllers();
            SwingBalancing.instance.ResetSwingBalancing();

            MainMenuScreen.instance.ShowAnim();

            SFX.instance.PlayClickSFX();
            SFX.instance.PlayExitToMenuSFX();
        }
    }

    public override void HideAnim()
    {
        // Session money is saved on every hide, no matter which button or caller hides the screen.
        Bank.instance.SaveSessionMoney();

        StopAllCoroutines();
        base.HideAnim();
    }

    public void OnRepeatBtnClick()
    {
        if (readyForClick)
        {            
            HideAnim();
            GameManager.instance.PrepareForStart();
            GameScreen.instance.ShowAnim();

            SFX.instance.PlayClickSFX();
        }
    }

    public void OnDoubleCoinsBtnClick()
    {                
        if (readyForClick)
        {            
            ADS.instance.ShowUnskippedVideo(ADSResult.DoubleMoneyReward);
            // Disabled right after the video is requested, so only one request can be made per
            // showing.
            doubleMoneyBtn.interactable = false;

            SFX.instance.PlayClickSFX();
        }
    }
}

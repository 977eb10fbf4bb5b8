/*
 * Coordinates a round through other singletons: PrepareForStart resets the swing and timer and,
 * unless an ad is due, runs the countdown and subscribes StartGame to its end.
 * StartGameImmediately starts the swing, birds, timer and sound, sets isPlaying and raises
 * OnGameStart; StopGame runs the reverse and raises OnGameStop. Pause and Unpause forward to
 * PauseManager, whose events are separate from OnGamePaused and OnGameUnpaused here.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
    public SwingState swingState;
    public bool isDebug = false;
    public static GameManager instance = null;
    public static bool restartAvailable { get; private set; }
    public static bool isPlaying { get; private set; }

#region initialize
    /// <summary>
    /// True once Awake has assigned instance, so other code can check it before using
    /// GameManager.instance.
    /// </summary>
    public static bool isInitialized
    {
        get
        {
            return instance != null;
        }
    }

    void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void Initialize()
    {
        restartAvailable = true;
        // Caps the frame rate at 60, so code that moves by a fixed amount per Update, such as
        // CloudMotion, runs at most that many steps per second.
        Application.targetFrameRate = 60;
    }
#endregion

#region Start game
    public void PrepareForStart()
    {
        if(restartAvailable)
        {
            SwingBalancing.instance.ResetSwingBalancing();
            UITimer.instance.ResetInfo();

            bool needToShowAd = ADSSessionTracker.instance.NeedToShowAD();
            // When an ad is due nothing more happens here: no countdown starts and StartGame is
            // not subscribed.
            if(!needToShowAd)
            {
                GameScreen.instance.Countdown();
                SignOnCountdownEvent();
            }
        }
    }

    void SignOnCountdownEvent()
    {
        GameScreen.instance.OnCountdownOver += StartGame;
    }

    public void StartGame()
    {
        // Unsubscribing first means the countdown event starts the game only once per
        // subscription.
        UnsignOnCountdownEvent();
        StartGameImmediately();
    }

    void UnsignOnCountdownEvent()
    {
        GameScreen.instance.OnCountdownOver -= StartGame;
    }

    public void StartGameImmediately()
    {
        Debug.Log("Start Game Immediately");

        SwingBalancing.instance.StartWithReset();
        SwingState.instance.StartSwing();
        BirdController.instance.StartWork();
        BalanceTimer.instance.SetActive(true);
        SFX.instance.PlayStartGameSFX();
        // Set before the event is raised so OnGameStart handlers already read isPlaying as true.
        isPlaying = true;

        NotifyAboutStartingGame();
    }

    public delegate void GameStart();
    public static event GameStart OnGameStart;
    void NotifyAboutStartingGame()
    {
        if(OnGameStart != null)
        {
            OnGameStart();
        }
    }

    public void StartWithCooldown()
    {
        GameScreen.instance.Countdown();
        SignOnCountdownEvent();
    }
#endregion

#region Stop game
    /// <summary>
    /// Reached from SwingBalancing.StopSwing when the joint hits a limit; isPlaying goes false
    /// before OnGameStop is raised.
    /// </summary>
    public void StopGame()
    {
        RegisterCountOfBalances();
        StopControllers();
        ShowGameOverScreen();
        ShowScores();
        SFX.instance.PlayStopGameSFX();
        isPlaying = false;
        NotifyAboutStopGame();
    }

    void RegisterCountOfBalances()
    {
        QuestManager.instance.RegisterQuest(QuestType.BalanceCount);
    }

    public void StopControllers()
    {
        BirdController.instance.AllBirdFlyToBorder();
        BalanceTimer.instance.SetActive(false);
    }

    void ShowGameOverScreen()
    {
        GameScreen.instance.HideAnim();
        GameOverScreen.instance.ShowAnim();
    }

    void ShowScores()
    {
        GameOverScreen.instance.ShowTransite();
    }

    public delegate void GameStop();
    public static event GameStop OnGameStop;
    void NotifyAboutStopGame()
    {
        if(OnGameStop != null)
        {
            OnGameStop();
        }
    }
#endregion

    public static void SetAvailableRestart(bool status)
    {
        restartAvailable = status;
    }

    public static void Pause()
    {
        PauseManager.Pause();
    }

    public static void Unpause()
    {
        PauseManager.Unpause();
    }

 
    public delegate void GamePaused();
    public static event GamePaused OnGamePaused;
    public void NotifyAboutPaused()
    {
        if(OnGamePaused != null)
        {
            OnGamePaused();
        }
    }

    public delegate void GameUnpaused();
    public static event GameUnpaused OnGameUnpaused;
    public void NotifyAboutUnpaused()
    {
        if(OnGameUnpaused != null)
        {
            OnGameUnpaused();
        }
    }

#region Debug 
    /// <summary>
    /// Editor helper run from the component's context menu; it wipes every PlayerPrefs key,
    /// including the saved skin.
    /// </summary>
    [ContextMenu("Clean up all keys")]
    void CleanAllKeys()
    {
        PlayerPrefs.DeleteAll();
    }

    void Log(string line)
    {
        // Lines are printed only when isDebug is set in the inspector.
        if(isDebug)
        {
            Debug.Log(line);
        }
    }
#endregion
}

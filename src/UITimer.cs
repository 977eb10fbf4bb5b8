/*
 * Shows the session timer and motivation popups. Awake subscribes to BalanceTimer's per-second
 * tick and GameManager's game-start event, and OnDestroy unsubscribes both. Each tick writes the
 * time as at least two digits. Every popupEverySecond seconds, it also picks a random message from
 * TimerMotivationBase, choosing the tier by the current time, and fires the Animator "show"
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITimer : MonoBehaviour
{
    public static UITimer instance;
    public Animator uiTimerAnimator;
    public Text textField;
    public Text motivationPopupField;

    private TimerMotivationBase motivationBase;

    private const string POPUP_TRIGGER_NAME = "show";

    public int popupEverySecond = 5;

    //===

    private void Awake()
    {
        CreateSingleton();
        Initialize();
        SignOnEvents();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        motivationBase = GetComponent<TimerMotivationBase>();
    }

    private void SignOnEvents()
    {
        BalanceTimer.OnOneSecondLeft += ActionsOneSecondLeft;        //connect to tick event
        GameManager.OnGameStart += ResetInfo;
    }

    private void OnDestroy()
    {
        BalanceTimer.OnOneSecondLeft -= ActionsOneSecondLeft;
        GameManager.OnGameStart -= ResetInfo;
    }

    private void ActionsOneSecondLeft(int currentSessionTime)
    {
        UpdateInfo(currentSessionTime);
        TryPopup(currentSessionTime);
    }

    //=== INFO

    private void UpdateInfo(int currentTime)
    {
        textField.text = ConvertTimeToString(currentTime);
    }

    private string ConvertTimeToString(int time)
    {
        string timeString = time.ToString();

        // Pads single digits, e.g. 7 becomes "07", while 12 stays "12".
        if (time < 10)
            timeString = "0" + timeString;

        return timeString;
    }

    //=== POPUP

    private void TryPopup(int currentSessionTime)
    {
        int seconds = currentSessionTime;

        if (CanPopup(seconds))
        {
            SetupMotivation(seconds);
            ShowPopup();
        }
    }

    private bool CanPopup(int seconds)
    {
        // With 5, times 0, 5, 10 and 15 pass, so a tick that reports 0 also shows a popup; a
        // popupEverySecond of 0 throws DivideByZeroException.
        return seconds % popupEverySecond == 0;
    }

    private void SetupMotivation(int currentSessionTime)
    {
        MotivationSet.MotivationSetType motivationType = GetMotivationType(currentSessionTime);
        motivationPopupField.text = motivationBase.GetRandomMotivation(motivationType);
    }

    private void ShowPopup()
    {
        uiTimerAnimator.SetTrigger(POPUP_TRIGGER_NAME);
    }

    private MotivationSet.MotivationSetType GetMotivationType(int currentSessionTime)
    {
        // With 5, values up to 5 (including 0) give NotBad, 6–10 give Good and anything above
        // gives Perfect.
        if (currentSessionTime <= popupEverySecond)
            return MotivationSet.MotivationSetType.NotBad;
        else if (currentSessionTime <= popupEverySecond * 2)
            return MotivationSet.MotivationSetType.Good;
        else
            return MotivationSet.MotivationSetType.Perfect;
    }

    //=== RESET

    public void ResetInfo()
    {
        // Resets the display to "00" without showing a popup.
        UpdateInfo(0);
    }

    public void ShowRecordPopup()
    {
        // Reuses the same popup field and "show" trigger, with the new-record text in place of a
        // motivation.
        motivationPopupField.text = LocalizationDictionary.GetWords("ID_NEW_RECORD");
        ShowPopup();
    }
}

/*
 * Runs the per-session balancing clock. While active, Update counts whole seconds and on each one
 * feeds achievements, session scores, quests, swing sensitivity and the best-time record, then
 * raises OnOneSecondLeft. SetActive(true) has to start each session because it clears the
 * counters, and SetActive(false) writes the record to PlayerPrefs. Counters, record and bird count
 * are static, so other code reads them without the instance.
 */
using UnityEngine;

public class BalanceTimer : MonoBehaviour {
    /// <summary>
    /// Every Awake overwrites this, so the last BalanceTimer to load is the one other code reaches.
    /// </summary>
    public static BalanceTimer instance = null;

    /// <summary>
    /// Raised by AddBird, lowered by RemoveBird and zeroed on activation; each second it is passed
    /// on to score the seated birds.
    /// </summary>
    public static int birdsCount { get; private set; }
    public static int balancingTimeRecord { get; private set; }
    public static int sessionBalancingTime { get; private set; }
    public static bool isNewRecord { get; private set; }

    /// <summary>
    /// Holds fractional seconds; sessionTimeInt is the next whole-second mark it must reach.
    /// </summary>
    private float timerFloat;
    private int sessionTimeInt;

    private const string PREF_KEY_TIME_RECORD = "BALANCING_TIME_RECORD";

    /// <summary>
    /// Static, so one flag governs every BalanceTimer instance.
    /// </summary>
    static bool isActive { get; set; }

    public delegate void OneSecondLeft(int currentSessionTime);
    public static event OneSecondLeft OnOneSecondLeft;

    void Awake() {
        CreateSingleton();
        LoadRecord();
    }

    void CreateSingleton() {
        instance = this;
    }

    /// <summary>
    /// Seeds the key with 0 on first run so the read below always finds a stored value.
    /// </summary>
    void LoadRecord() {
        if (!PlayerPrefs.HasKey(PREF_KEY_TIME_RECORD)) {
            PlayerPrefs.SetInt(PREF_KEY_TIME_RECORD, 0);
        }

        balancingTimeRecord = PlayerPrefs.GetInt(PREF_KEY_TIME_RECORD);
    }

    /// <summary>
    /// Exactly one branch runs: activation resets the session, deactivation saves the record.
    /// </summary>
    public void SetActive(bool state) {
        isActive = state;

        ResetIfActivate();
        SaveRecordIfDeactivate();
    }

    void ResetIfActivate() {
        if (isActive) {
            Reset();
        }
    }

    void Reset() {
        birdsCount = 0;
        timerFloat = 0;
        // Starting the threshold at 1 makes the first tick fire once a full second has passed.
        sessionTimeInt = 1;
        sessionBalancingTime = 0;
        isNewRecord = false;
    }

    void SaveRecordIfDeactivate() {
        if (!isActive) {
            SaveRecord();
        }
    }

    void SaveRecord() {
        PlayerPrefs.SetInt(PREF_KEY_TIME_RECORD, balancingTimeRecord);
    }

    void Update() {
        if (isActive) {
            timerFloat += Time.deltaTime;

            // Example: frame deltas of 0.6 and 0.5 give 1.1, which passes 1, so the mark moves to
            // 2 and one second is registered. At most one second is registered per frame.
            if (timerFloat >= sessionTimeInt) {
                sessionTimeInt += 1;

                RegisterTime();
            }
        }
    }

    /// <summary>
    /// The order matters: the time counter is bumped late, so the notification at the end carries
    /// the updated value.
    /// </summary>
    void RegisterTime() {
        RegisterBalanceTimeAchievement();

        RegisterBalanceTimeScores();

        RegisterTimeScoresWithSeatingBirds();

        RegisterTimeQuest();

        RegisterBalancingTime();

        NotifyAboutSecondLeft();
    }

    void RegisterBalanceTimeAchievement() {
        if (AchManager.isInitialized) {
            AchManager.instance.IncrementAchievementValue(AchType.BalanceTimeOL, 1);
            AchManager.instance.IncrementAchievementValue(AchType.BalanceAT, 1);
        }
    }

    void RegisterBalanceTimeScores() {
        SessionScores.instance.AddSessionTimeScores();
    }

    void RegisterTimeScoresWithSeatingBirds() {
        SessionScores.instance.AddBirdSeatingTimeScores(birdsCount);
    }

    void RegisterTimeQuest() {
        QuestManager.instance.RegisterQuest(QuestType.HoldTimeSession);
        QuestManager.instance.RegisterQuest(QuestType.HoldTimeTotal);
    }

    /// <summary>
    /// Must be non-zero, since it is the modulus divisor below; with 10, sensitivity rises at
    /// seconds 10, 20, 30 and so on.
    /// </summary>
    public int increaseSensitivePeriod = 10;
    void RegisterBalancingTime() {
        sessionBalancingTime++;

        CheckSensitiveSwingFromTime();

        // Once the session passes the record, the record follows it every second, but it reaches
        // PlayerPrefs only on deactivation.
        if (sessionBalancingTime > balancingTimeRecord) {
            SendMessageAboutNewRecordForPopup();
            balancingTimeRecord = sessionBalancingTime;
        }
    }

    void CheckSensitiveSwingFromTime() {
        if (sessionBalancingTime % increaseSensitivePeriod == 0) {
            SwingBalancing.instance.IncreaseSwingSensitiveByTime();
        }
    }

    void SendMessageAboutNewRecordForRateMe() {
        RateMeScreenLoaderInfo.SetNeedByNewRecord(balancingTimeRecord, sessionBalancingTime);
    }

    void SendMessageAboutNewRecordForPopup() {
        // The isNewRecord guard keeps the popup to one showing per session.
        if (!isNewRecord) {
            UITimer.instance.ShowRecordPopup();

            isNewRecord = true;
        }
    }

    void NotifyAboutSecondLeft() {
        if (OnOneSecondLeft != null) {
            OnOneSecondLeft(sessionBalancingTime);
        }
    }

    public void AddBird() {
        birdsCount++;
    }

    public void RemoveBird() {
        birdsCount--;
    }

    public string GetSessionBalancingTimeString() {
        return GetTimeString(sessionBalancingTime);
    }

    /// <summary>
    /// Example: 125 seconds gives 2 and 5, formatted "02:05". Minutes are not capped, so 6000
    /// seconds gives "100:00".
    /// </summary>
    string GetTimeString(int totalSeconds) {
        int minute = totalSeconds / 60;
        int second = totalSeconds % 60;

        return ConvertToString(minute) + ":" + ConvertToString(second);
    }

    string ConvertToString(int number) {
        string numberString = number.ToString();

        if (number < 10) {
            numberString = "0" + numberString;
        }

        return numberString;
    }

    public string GetRecordBalancingTimeString() {
        return GetTimeString(balancingTimeRecord);
    }

    [ContextMenu("Delete record")]
    void ResetRecord() {
        PlayerPrefs.DeleteKey(PREF_KEY_TIME_RECORD);

        Debug.Log("Info about RECORD deleted");
    }
}

/*
 * Saves the rate prompt's state in PlayerPrefs and exposes it as static flags: whether a review
 * was done, whether enough time has passed, and whether an event asked for the prompt. needToShow
 * is set by the level, record or skin purchase checks only while enough time has passed, and it
 * stays true until Reset. The last show time is stored as an invariant-culture string.
 */
using System;
using System.Globalization;
using UnityEngine;

public class RateMeScreenLoaderInfo
{
    private const string PREF_KEY_RATE_ME = "RATE_ME";
    private const string PREF_KEY_LAST_VIEW = "RATE_ME_DATE_TIME";

    public static bool needToShow { get; private set; }
    public static bool reviewWasDone { get; private set; }

    public static bool didNotShowLongTime {
        get
        {
            return DidNotShowLongTime();
        }
    }    

    public void Initialize()
    {
        Load();
    }

    private void Load()
    {
        reviewWasDone = Loader.LoadBool(PREF_KEY_RATE_ME, false);
        TestLoadDateTime();
    }

    private void TestLoadDateTime()
    {
        // Called for its side effect: LoadDateTime stores the current time when no last-view time
        // exists yet.
        LoadDateTime();
    }

    private static DateTime LoadDateTime()
    {
        if (PlayerPrefs.HasKey(PREF_KEY_LAST_VIEW) == false)
        {
            // On a first run this makes the 60-second wait start now instead of counting the
            // prompt as shown long ago.
            PlayerPrefs.SetString(PREF_KEY_LAST_VIEW, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        string rowString = PlayerPrefs.GetString(PREF_KEY_LAST_VIEW);
        DateTime date;      // a time saved in another form stays MinValue: shown long ago
        DateTime.TryParse(rowString, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

        return date;
    }

    public void RememberThatReviewWasDone()
    {
        reviewWasDone = true;
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_RATE_ME, 1);
    }

    public void Reset()
    {
        needToShow = false;
        RememberLastShowTime();
    }

    private void RememberLastShowTime()
    {
        PlayerPrefs.SetString(PREF_KEY_LAST_VIEW, DateTime.Now.ToString(CultureInfo.InvariantCulture));        
    }

    public static void SetNeedByLevel(int newLevel)
    {
        if (needToShow == false && DidNotShowLongTime())
        {
            needToShow = (newLevel > 1);
        }
    }

    private static bool DidNotShowLongTime()
    {
        DateTime lastShowTime = LoadDateTime();
                
        bool oneMinutesHavePassed = OneMinutesHavePassed(lastShowTime);
        // Time.time counts seconds since the app started. Both checks must pass: more than 60
        // seconds since the last view and more than 40 seconds into this run.
        bool sessionTimeMoreThanMinute = (Time.time > 40);

        return oneMinutesHavePassed && sessionTimeMoreThanMinute;
    }

    private static bool OneMinutesHavePassed(DateTime pastTime)
    {
        int timeDifferenceInSeconds = (int)(DateTime.Now - pastTime).TotalSeconds;
        return timeDifferenceInSeconds > 60;
    }

    public static void SetNeedByNewRecord(int oldRecord, int newRecord)
    {
        if (needToShow == false && DidNotShowLongTime())
        {
            // For example, an old record of 10 and a new one of 20 sets the flag, but a first
            // record of 20 does not, because the old record is 0.
            needToShow = (oldRecord > 0 && newRecord > 15);
        }
    }

    public static void SetNeedByPurchasingSkin(int purchasePrice, PaymentType paymentType)
    {
        if (needToShow == false && DidNotShowLongTime())
        {
            bool isSimpleMoneyPaymentType = paymentType == PaymentType.SimpleMoney;
            bool isProMoneyPaymentType = paymentType == PaymentType.ProMoney;

            // Simple-money skins need a price above 700, so 800 sets the flag and 500 leaves it
            // false. Any pro-money skin sets it, and other payment types change nothing.
            if (isSimpleMoneyPaymentType)
            {
                needToShow = (purchasePrice > 700);
            }
            else
                if (isProMoneyPaymentType)
            {
                needToShow = true;
            }
        }
    }

    public void ResetReviewKey()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_RATE_ME);
        Debug.Log("Info about REVIEW deleted");
    }
}

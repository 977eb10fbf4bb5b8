/*
 * Keeps a fixed set of AchValue assets assigned in the inspector and routes achievement updates to
 * them by AchType. Awake registers the singleton, builds the lookup list and subscribes to
 * GameManager.OnGameStart so that session-only values are cleared at each game start. Start then
 * loads every value from PlayerPrefs. Callers use IncrementAchievementValue or
 * SetAchievementValue, which find the first list entry whose type matches and forward the change;
 * the AchValue itself then saves and checks its level thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchManager : MonoBehaviour
{
    public AchValue timeOneLife, scoresOneLife, balanceAllTime, holdBirdsAllTime, kickBirdsAllTime, weeklyPlayer, balanceMaster;

    public static bool isInitialized = false;

    public static AchManager instance = null;

    [Space(10)]
    public bool isDebug = false;

    /// <summary>
    /// Lookup list for FindAchOfType. Order matters only when two assets share a type, because the
    /// earlier entry wins.
    /// </summary>
    List<AchValue> listValues;

    void Awake()
    {
        CreateSingleton();

        CreateList();
        GameManager.OnGameStart += ResetSessionValues;

        isInitialized = true;
    }

    void Start()
    {
        Load();
    }

    void OnDestroy()
    {
        GameManager.OnGameStart -= ResetSessionValues;
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
        }
    }

    void CreateSingleton()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    void CreateList()
    {
        listValues = new List<AchValue>();
        listValues.Add(timeOneLife);
        listValues.Add(scoresOneLife);
        listValues.Add(balanceAllTime);
        listValues.Add(holdBirdsAllTime);
        listValues.Add(kickBirdsAllTime);

        listValues.Add(balanceMaster);
        listValues.Add(weeklyPlayer);
    }

    void Load()
    {
        for (int i = 0; i < listValues.Count; i++)
        {
            listValues[i].Load();
        }
    }

    /// <summary>
    /// Does nothing, with no error, when no registered value has the given type.
    /// </summary>
    public void IncrementAchievementValue(AchType type, int sum)
    {
        AchValue anyValue = FindAchOfType(type);
        if (anyValue == null)
        {
            return;
        }

        anyValue.IncrementValue(sum);
    }

    public void SetAchievementValue(AchType type, int value)
    {
        AchValue anyValue = FindAchOfType(type);
        if (anyValue == null)
        {
            return;
        }

        anyValue.SetValue(value);
    }

    AchValue FindAchOfType(AchType type)
    {
        for (int i = 0; i < listValues.Count; i++)
        {
            if (listValues[i].type == type)
            {
                return listValues[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Session values get a soft reset: their value returns to zero but the level they reached is
    /// kept.
    /// </summary>
    public void ResetSessionValues()
    {
        for (int i = 0; i < listValues.Count; i++)
        {
            if (listValues[i].sessionValue == true)
            {
                listValues[i].Reset(false);
            }
        }
    }

    /// <summary>
    /// Editor-only hard reset that clears both the value and the level of every achievement in
    /// PlayerPrefs.
    /// </summary>
    [ContextMenu("Clean up all values")]
    void Reset()
    {
        timeOneLife.Reset(true);
        scoresOneLife.Reset(true);
        balanceAllTime.Reset(true);
        holdBirdsAllTime.Reset(true);
        kickBirdsAllTime.Reset(true);

        balanceMaster.Reset(true);
        weeklyPlayer.Reset(true);
    }

    void Log(string line)
    {
        if (isDebug == true)
            Debug.Log(line);
    }
}

/*
 * Tracks one counter with tiered thresholds: levelValues lists the target for each tier, and level
 * is the index of the next tier still to reach. Every change saves the counter unless it is
 * session-only, then checks the current threshold and saves the level under prefsKey plus
 * "_level".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchValue", menuName = "ScrObjects/AchValue")]
public class AchValue : ScriptableObject
{
    public AchType type;

    public string prefsKey;
    public int value;

    public bool sessionValue;

    public int[] levelValues;
    public int level;

    public bool IncrementValue(int sum)
    {
        value += sum;
        Save();
        return CheckAchievement();
    }

    public bool SetValue(int _value)
    {
        value = _value;
        Save();
        return CheckAchievement();
    }

    /// <summary>
    /// Advances at most one tier per call. With levelValues {10, 50}, level 0 and the value jumping
    /// to 60, this call moves to level 1 and the next change moves to level 2.
    /// </summary>
    private bool CheckAchievement()
    {
        if (level >= levelValues.Length)
        {
            // idle
            return false;
        }
        if (value >= levelValues[level])
        {
            // success
            Debug.Log("Achievement received: " + type + ", current level = " + level);
            level++;
            SaveLevel();
            return true;
        }
        return false;
    }

    public void Save()
    {
        if (sessionValue == false)
            PlayerPrefs.SetInt(prefsKey, value);
    }

    public void Load()
    {
        if (!PlayerPrefs.HasKey(prefsKey + "_level"))
        {
            PlayerPrefs.SetInt(prefsKey + "_level", 0);
        }
        level = PlayerPrefs.GetInt(prefsKey + "_level");

        if (sessionValue == true)
            return;

        if (!PlayerPrefs.HasKey(prefsKey))
        {
            PlayerPrefs.SetInt(prefsKey, 0);
        }
        value = PlayerPrefs.GetInt(prefsKey);
    }

    public void Reset(bool hard)
    {
        value = 0;
        PlayerPrefs.SetInt(prefsKey, value);

        // A soft reset of a session value keeps its level, while persistent values and hard resets
        // start the tiers over.
        if (hard == true || sessionValue == false)
        {
            level = 0;
            SaveLevel();
        }
    }

    void SaveLevel()
    {
        PlayerPrefs.SetInt(prefsKey + "_level", level);
    }
}

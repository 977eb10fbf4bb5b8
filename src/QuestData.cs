/*
 * Asset holding session and all-time counters for holding time, held birds and kicked birds, plus
 * a balance count. They are stored in PlayerPrefs as one string under prefsKey. Save and Reset
 * write that string. Load reads it back, and when no entry exists it first writes the current
 * fields, so a first run keeps the asset's own values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "QuestData", menuName = "UserRetention/QuestData")]
public class QuestData : ScriptableObject
{
    public int holdTimeSession;
    public int holdTimeAllTime;
    public int holdBirdsSession;
    public int holdBirdsAllTime;
    public int kickBirdsSession;
    public int kickBirdsAllTime;
    public int balanceCount;

    [Space(6)]
    public string prefsKey;

    public void Save()
    {
        string line = DataToString();
        PlayerPrefs.SetString(prefsKey, line);
    }

    public void Load()
    {
        if (!PlayerPrefs.HasKey(prefsKey))
        {
            string line = DataToString();
            PlayerPrefs.SetString(prefsKey, line);
        }
        // After the possible write above, a saved string always exists to parse.
        string savedLine = PlayerPrefs.GetString(prefsKey);
        StringToData(savedLine);
    }

    /// <summary>
    /// Joins seven integers with slashes in a fixed order, for example 3/10/0/5/1/2/4. StringToData
    /// reads them back by position, so both methods must keep the same order.
    /// </summary>
    string DataToString()
    {
        string line = string.Empty;
        line += holdTimeSession.ToString() + "/";
        line += holdTimeAllTime.ToString() + "/";
        line += holdBirdsSession.ToString() + "/";
        line += holdBirdsAllTime.ToString() + "/";
        line += kickBirdsSession.ToString() + "/";
        line += kickBirdsAllTime.ToString() + "/";
        line += balanceCount.ToString();
        return line;
    }

    void StringToData(string line)
    {
        string[] splitedLine = line.Split('/');

        holdTimeSession = System.Convert.ToInt32(splitedLine[0]);
        holdTimeAllTime = System.Convert.ToInt32(splitedLine[1]);
        holdBirdsSession = System.Convert.ToInt32(splitedLine[2]);
        holdBirdsAllTime = System.Convert.ToInt32(splitedLine[3]);
        kickBirdsSession = System.Convert.ToInt32(splitedLine[4]);
        kickBirdsAllTime = System.Convert.ToInt32(splitedLine[5]);
        balanceCount = System.Convert.ToInt32(splitedLine[6]);
    }

    public void Reset()
    {
        holdTimeSession = 0;
        holdTimeAllTime = 0;
        holdBirdsSession = 0;
        holdBirdsAllTime = 0;
        kickBirdsSession = 0;
        kickBirdsAllTime = 0;
        balanceCount = 0;
        Save();
    }
}

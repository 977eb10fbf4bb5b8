/*
 * Integer asset that can mirror itself in PlayerPrefs under prefsKey. Changes are written only
 * when saveToPrefs is set, and otherwise Load leaves the value untouched.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IntValue", menuName = "ScrObjects/IntValue")]
public class IntScoresValue : ScriptableObject
{
    public int value;
    public string prefsKey;
    public bool saveToPrefs;

    /// <summary>
    /// A hard save writes even when saveToPrefs is off, so Reset(true) always stores zero.
    /// </summary>
    public void Save(bool hard)
    {
        if (saveToPrefs == false && hard == false)
            return;

        PlayerPrefs.SetInt(prefsKey, value);
    }

    public void Load()
    {
        if (saveToPrefs == false)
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
        Save(hard);
    }

    public void IncrementValue(int sum)
    {
        value += sum;
        Save(false);
    }

    public void SetValue(int _value)
    {
        value = _value;
        Save(false);
    }
}

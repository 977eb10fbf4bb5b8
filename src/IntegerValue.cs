/*
 * Asset that holds one integer persisted in PlayerPrefs under prefsKey. Load reads the value and
 * creates the key as 0 when it is missing; Reset and SetValue write the new value straight back.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IntegerValue", menuName = "ScrObjects/IntegerValue")]
public class IntegerValue : ScriptableObject
{
    public int value = 0;
    public string prefsKey;

    public void Load()
    {
        if (!PlayerPrefs.HasKey(prefsKey))
        {
            PlayerPrefs.SetInt(prefsKey, 0);
        }
        value = PlayerPrefs.GetInt(prefsKey);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(prefsKey, value);
    }

    public void Reset()
    {
        value = 0;
        Save();
    }

    public void SetValue(int _value)
    {
        value = _value;
        Save();
    }
}

/*
 * Reads a bool saved as an int in PlayerPrefs and returns defaultValue when the key was never
 * saved.
 */
using UnityEngine;

public class Loader
{
    public static bool LoadBool(string prefKey, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            return defaultValue;
        }

        return Converter.ConvertToBool(PlayerPrefs.GetInt(prefKey));
    }
}

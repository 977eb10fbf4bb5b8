/*
 * Keeps the mute flag in a static property. Awake loads it from PlayerPrefs, giving unmuted when
 * nothing was saved, and each SetActiveSounds call (true mutes) stores it as an int.
 */
using UnityEngine;

public class AudioSettings : MonoBehaviour
{
    public static AudioSettings instance;

    public static bool isMute { get; private set; }

    private const string PREF_KEY_MUTE = "SOUND_MUTE";

    private void Awake()
    {
        CreateSingleton();
        Load();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Load()
    {
        isMute = Loader.LoadBool(PREF_KEY_MUTE, false);
    }

    public void SetActiveSounds(bool _isMute)
    {
        isMute = _isMute;
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_MUTE, Converter.ConvertToInt(isMute));
    }
}

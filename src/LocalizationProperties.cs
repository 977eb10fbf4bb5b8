/*
 * Singleton that holds the current SystemLanguage, stores it in PlayerPrefs as the enum's name and
 * maps spreadsheet header codes to languages. When the option is on, Awake uses the device
 * language on first run; otherwise it loads the stored name, defaulting to English. Languages not
 * listed in languageHeaderCorrelations are replaced by English. SetLanguage saves the choice and
 * asks LocalizationDictionary to notify text listeners.
 */
using System;
using UnityEngine;

public class LocalizationProperties : MonoBehaviour
{
    public static LocalizationProperties instance;

    public LanguageHeaderCorrelation[] languageHeaderCorrelations;

    [Space(6)]
    public bool useSystemLanguageByDefault;

    private static string prefKeyLanguage = "LANGUAGE";

    private SystemLanguage language;

    public static bool isInitialized
    {
        get
        {
            return IsInitialized();
        }
    }

    /// <summary>
    /// Before the singleton exists this returns English, and IsInitialized logs an error.
    /// </summary>
    public static SystemLanguage currentLanguage
    {
        get
        {
            if (!isInitialized)
                return SystemLanguage.English;

            return instance.language;
        }
    }

    public static SystemLanguage GetLanguageByHeader(string header)
    {
        // Also returns English when no header matches.
        if (!isInitialized)
            return SystemLanguage.English;

        foreach (LanguageHeaderCorrelation correlation in instance.languageHeaderCorrelations)
        {
            if (correlation.header.Equals(header))
                return correlation.language;
        }

        return SystemLanguage.English;
    }

    private static bool IsInitialized()
    {
        if (instance != null)
            return true;

        Debug.LogError("Singleton of LocalizationProperties was not created yet");
        return false;
    }

    private void Awake()
    {
        if (!CreateSingleton())
            return;

        // The device language is used only when the option is on and no language has been saved
        // yet; all other cases load the stored value.
        if (useSystemLanguageByDefault && IsLanguageNotSaved())
            SetDefaultLanguage();
        else
            Load();
    }

    private bool CreateSingleton()
    {
        if (instance != null)
        {
            Destroy(this);
            return false;
        }

        instance = this;
        return true;
    }

    private bool IsLanguageNotSaved()
    {
        return !PlayerPrefs.HasKey(prefKeyLanguage);
    }

    private void SetDefaultLanguage()
    {
        language = GetSystemLanguageIfPossible();
        Save();
    }

    private void Load()
    {
        // Writes English if the key is missing, so the parse below always has a value to read.
        if (!PlayerPrefs.HasKey(prefKeyLanguage))
            PlayerPrefs.SetString(prefKeyLanguage, SystemLanguage.English.ToString());

        string load = PlayerPrefs.GetString(prefKeyLanguage);
        // Enum.Parse throws if the stored string is not a SystemLanguage name.
        language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), load);
    }

    /// <summary>
    /// Unity calls OnValidate in the editor when the component loads or a value changes; the
    /// defaults are filled in only when the array is null.
    /// </summary>
    private void OnValidate()
    {
        if (languageHeaderCorrelations == null)
            LoadDefaultProperties();
    }

    private void LoadDefaultProperties()
    {
        // Eight default codes, matching the column headers the parser reads from the spreadsheet.
        languageHeaderCorrelations = new LanguageHeaderCorrelation[8];

        languageHeaderCorrelations[0].header = "ENG";
        languageHeaderCorrelations[0].language = SystemLanguage.English;

        languageHeaderCorrelations[1].header = "RUS";
        languageHeaderCorrelations[1].language = SystemLanguage.Russian;

        languageHeaderCorrelations[2].header = "CHN";
        languageHeaderCorrelations[2].language = SystemLanguage.Chinese;

        languageHeaderCorrelations[3].header = "KOR";
        languageHeaderCorrelations[3].language = SystemLanguage.Korean;

        languageHeaderCorrelations[4].header = "JPN";
        languageHeaderCorrelations[4].language = SystemLanguage.Japanese;

        languageHeaderCorrelations[5].header = "ESP";
        languageHeaderCorrelations[5].language = SystemLanguage.Spanish;

        languageHeaderCorrelations[6].header = "FRA";
        languageHeaderCorrelations[6].language = SystemLanguage.French;

        languageHeaderCorrelations[7].header = "GER";
        languageHeaderCorrelations[7].language = SystemLanguage.German;
    }

    private SystemLanguage GetSystemLanguageIfPossible()
    {
        SystemLanguage curSystemLanguage = Application.systemLanguage;
        curSystemLanguage = GetAvailableLanguageFromList(curSystemLanguage);

        return curSystemLanguage;
    }

    public void SetLanguage(SystemLanguage _language)
    {
        SystemLanguage curSystemLanguage = GetAvailableLanguageFromList(_language);

        language = curSystemLanguage;
        Save();

        LocalizationDictionary.NotifyAboutLanguageChanging();
    }

    /// <summary>
    /// For example, a device language of Italian, which is not in the list, becomes English, while
    /// German stays German.
    /// </summary>
    private SystemLanguage GetAvailableLanguageFromList(SystemLanguage curSystemLanguage)
    {
        foreach (LanguageHeaderCorrelation lhc in languageHeaderCorrelations)
            if (curSystemLanguage.Equals(lhc.language))
                return curSystemLanguage;

        return SystemLanguage.English;
    }

    private void Save()
    {
        PlayerPrefs.SetString(prefKeyLanguage, language.ToString());
    }

    /// <summary>
    /// Once the key is deleted, the next Awake treats the language as never saved.
    /// </summary>
    public static void ResetSettings()
    {
        PlayerPrefs.DeleteKey(prefKeyLanguage);
        Debug.Log("NOTE: Language settings resetted");
    }
}

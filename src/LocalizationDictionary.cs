/*
 * Singleton that builds LocalizationEntry records from a CSV spreadsheet and answers lookups in
 * the language held by LocalizationProperties. Start finds its sibling components, then either
 * downloads a Google spreadsheet through LocalizationParser, which happens only off mobile
 * platforms, or parses the bundled TextAsset. A failed download falls back to the bundled copy,
 * and a successful one can be written over the offline CSV path. Once entries exist,
 * OnLanguageDataUpdated tells listeners such as LocalizedObject to read their text again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;



[RequireComponent(typeof(LocalizationProperties))]
[RequireComponent(typeof(LocalizationParser))]
public class LocalizationDictionary : MonoBehaviour
{
    public static LocalizationDictionary instance = null;

    public string onlineSpreadsheetTitle;
    public string offlineSpreadsheetPathCSV;
    public TextAsset offlineDictionaryCSV;

    public bool onlineGoogleSpreadsheetDictionary = false;
    public bool updateOfflineDictionaryOnline = false;
    public bool isDebug = false;

    private LocalizationEntry[] entries;
    private SystemLanguage[] languages;
    private LocalizationProperties localizationProperties;
    private LocalizationParser spreadsheetParser;

    public delegate void LanguageDataUpdated();
    public static event LanguageDataUpdated OnLanguageDataUpdated;

    /// <summary>
    /// True only once entries have been assigned, so this also stays false while a download is
    /// still pending.
    /// </summary>
    public static bool isInitialized
    {
        get
        {
            return (instance != null && instance.entries != null);
        }
    }

    private void Awake()
    {
        if (!CreateSingleton())
            return;
    }

    /// <summary>
    /// A second copy removes only its own component and returns false.
    /// </summary>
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

    private void Start()
    {
        Initialize();
        CheckOfflineSpreadsheet();

        if (onlineGoogleSpreadsheetDictionary)
            SignOnDownloadingSpreadsheet();
        else
            SetupDictionaryOffline();
    }

    private void Initialize()
    {
        localizationProperties = GetComponent<LocalizationProperties>();
        spreadsheetParser = GetComponent<LocalizationParser>();
    }

    private void CheckOfflineSpreadsheet()
    {
        // Only logs the problem; Start continues with the same steps.
        if (string.IsNullOrEmpty(offlineSpreadsheetPathCSV))
        {
            Debug.LogError("Offline spreadsheet path is NULL");
        }
    }

    private void SignOnDownloadingSpreadsheet()
    {
        // Mobile builds skip the download and go straight to the bundled CSV.
        if (IsNotMobilePlatform())
        {
            spreadsheetParser.DownloadSpreadsheet(onlineSpreadsheetTitle);
            LocalizationParser.OnSpreadsheetDownloaded += OnGoogleSpreadsheetDownloaded;
        }
        else
        {
            SetupDictionaryOffline();
        }
    }

    private bool IsNotMobilePlatform()
    {
        return !Application.isMobilePlatform;
    }

    private void OnGoogleSpreadsheetDownloaded(GoogleSpreadsheetResponse response)
    {
        // Detaching first makes the handler run once per download request.
        UnsignOnGoogleDownloadingSpreadsheet();
        LogDownloadingInfo(response);

        // error just means the text is empty, so both timeouts and empty responses take this
        // branch.
        if (response.error)
        {
            SetupDictionaryOffline();
            return;
        }

        // The raw downloaded text overwrites the file at offlineSpreadsheetPathCSV before it is
        // parsed; that path must be writable on the running platform.
        if (updateOfflineDictionaryOnline)
            UpdateOfflineDictionary(response.text);

        MakeDictionaryEntriesFromText(response.text);
        NotifyAboutLanguageChanging();
    }

    private void UnsignOnGoogleDownloadingSpreadsheet()
    {
        LocalizationParser.OnSpreadsheetDownloaded -= OnGoogleSpreadsheetDownloaded;
    }

    private void LogDownloadingInfo(GoogleSpreadsheetResponse response)
    {
        Logger.Log(isDebug, "Google response: error = " + response.error + ", text = " + response.text);
    }

    private void SetupDictionaryOffline()
    {
        string offlineDictionary = offlineDictionaryCSV.text;

        MakeDictionaryEntriesFromText(offlineDictionary);
        NotifyAboutLanguageChanging();
    }

    private string ReadOfflineFile()
    {
        StreamReader sr = new StreamReader(offlineSpreadsheetPathCSV);
        string data = sr.ReadToEnd();
        sr.Close();

        return data;
    }

    private void UpdateOfflineDictionary(string text)
    {
        // false selects overwrite rather than append.
        StreamWriter sw = new StreamWriter(offlineSpreadsheetPathCSV, false);
        sw.Write(text);
        sw.Close();
    }

    private void MakeDictionaryEntriesFromText(string text)
    {
        entries = LocalizationParser.GetEntriesFromDownloadedText(text);
        Logger.Log(isDebug, "Dictionary created. Lenght = " + entries.Length);
    }

    public static void NotifyAboutLanguageChanging()
    {
        if (OnLanguageDataUpdated != null)
            OnLanguageDataUpdated();
    }

    public static string GetWords(string id)
    {
        if (!isInitialized)
            return "NOT_INITIALIZED";

        // An unknown id returns the EMPTY entry, which holds only English, so the result is
        // "EMPTY" in English and "EMPTY_EMPTY" in any other language.
        return FindLocalizationEntry(id).GetWord(LocalizationProperties.currentLanguage);
    }

    private static LocalizationEntry FindLocalizationEntry(string id)
    {
        foreach (LocalizationEntry entry in instance.entries)
            if (entry.ID.Equals(id))
                return entry;

        return LocalizationEntry.empty;
    }

    public static void SetLanguage(SystemLanguage newLanguage)
    {
        // Calls made outside play mode are ignored.
        if (!Application.isPlaying)
            return;

        LocalizationProperties.instance.SetLanguage(newLanguage);
    }

    [ContextMenu("Reset language settings")]
    private void ResetLanguageSettings()
    {
        LocalizationProperties.ResetSettings();
    }
}

/// <summary>
/// One translation tagged with the language it belongs to.
/// </summary>
public struct LocalizationValue
{
    public SystemLanguage language;
    public string value;

    public LocalizationValue(SystemLanguage _language, string _value)
    {
        language = _language;
        value = _value;        
    }
}

/// <summary>
/// One dictionary row: its ID and the translation for each language column.
/// </summary>
public struct LocalizationEntry
{
    public string ID;
    public List<LocalizationValue> values;

    public bool isEmpty
    {
        get
        {
            return values.Count == 0;
        }
    }

    /// <summary>
    /// Builds a new instance on each access, so callers can't share or change one copy.
    /// </summary>
    public static LocalizationEntry empty
    {
        get
        {
            return new LocalizationEntry()
            {
                ID = "EMPTY",
                values = new List<LocalizationValue>()
                {
                    new LocalizationValue(SystemLanguage.English, "EMPTY")
                }
            };
        }
    }

    public string GetWord(SystemLanguage language)
    {
        foreach (var value in values)
            if (language == value.language)
                return value.value;

        // A language with no value returns the ID with a suffix, e.g. "ID_EXP_EMPTY".
        return ID + "_EMPTY";
    }
}

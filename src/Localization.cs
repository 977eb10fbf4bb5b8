/*
 * Loads a nine-column CSV dictionary, holding an ID and eight languages, from a URL or from a
 * bundled TextAsset, and turns it into Word records that GetWord searches by ID. Awake picks the
 * language from the saved "Language" int, or else, if enabled, from the system language, and then
 * starts loading. Update watches the public language field; when it changes, OnLanguageChanged
 * fires and the choice is saved. The same event also fires after each parse, so listeners can
 * refresh text once data arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    public static Localization instance = null;
    [Tooltip("Use this parameter to change game language")]
    public Language language;
    [Tooltip("Set *.CSV file here, it will use offline.")]
    public TextAsset localizatorFile;

    public delegate void LanguageChangedEvent();
    public static event LanguageChangedEvent OnLanguageChanged;

    /// <summary>
    /// Static, so the parsed table is shared by every instance and replaced whole on each parse.
    /// </summary>
    private static Word[] langWords;
    /// <summary>
    /// Last language seen by Update; a difference from language means the field was changed in code
    /// or in the Inspector.
    /// </summary>
    private Language oldLang;

    [Tooltip("Check this if you want use online dictionary from your server.")]
    public bool onlineDictionary = true;
    [Tooltip("Set URL of your *.CSV file here.")]
    public string serverDictionaryURL = string.Empty;

    private bool isDebug;
    private Localizator localizator = new Localizator();

    [Space(6)]
    [Tooltip("Check this if you want use system language by default.")]
    public bool systemLanguageDefault = true;
    private bool isInitialized;


    private void Awake()
    {
        isInitialized = false;
        CreateSingleton();

        // -1 means nothing was saved; otherwise the value is the Language enum's number as written
        // by Save.
        int lang = PlayerPrefs.GetInt("Language", -1);
        if (lang >= 0)
            language = (Language)lang;
        else if (systemLanguageDefault)
        {
            DefineSystemLang();
        }

        oldLang = language;
        Load();
    }

    private void DefineSystemLang()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                language = Language.English;
                break;
            case SystemLanguage.Russian:
                language = Language.Russuan;
                break;
            case SystemLanguage.Chinese:
                language = Language.Chinese;
                break;
            case SystemLanguage.Korean:
                language = Language.Korean;
                break;
            case SystemLanguage.Japanese:
                language = Language.Japanese;
                break;
            case SystemLanguage.Spanish:
                language = Language.Spanish;
                break;
            case SystemLanguage.French:
                language = Language.French;
                break;
            case SystemLanguage.German:
                language = Language.German;
                break;
            // Any system language without its own column falls back to English.
            default:
                language = Language.English;
                break;
        }
    }

    private void CreateSingleton()
    {
        // Destroy(this) removes only this duplicate component, not its GameObject.
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    private void Load()
    {
        if (onlineDictionary)
            StartCoroutine("LoadFromServer");
        else
            ParseText(localizatorFile.text);

        // Set right after the coroutine starts, before online data arrives, so GetWord does not
        // start a second load; until parsing finishes, langWords stays null and GetWord returns
        // the ID unchanged.
        isInitialized = true;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("Language", (int)language);
    }

    IEnumerator LoadFromServer()
    {
        WWW www = new WWW(serverDictionaryURL);
        yield return www;

        // An empty or failed response falls back to the bundled file.
        if (www.text == null || www.text == string.Empty)
        {
            Log("Connection failed, try to read local dictionary.");
            ParseText(localizatorFile.text);
            yield break;
        }

        Log("Online dictionary was loaded.");
        ParseText(www.text);
    }

    public void ParseText(string text)
    {
        string[] lines = text.Split('\n');

        // Fresh lists are created so that a second parse replaces the earlier data instead of
        // appending to it.
        InitLocalizator();

        // Starts at 1 because row 0 is the header.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] line = lines[i].Split(',');

            // Parsing stops at the first row that does not split into exactly nine fields, so a
            // trailing blank line ends it; a value that contains a comma also splits into extra
            // fields and stops it. A row such as "ID_PLAY,Play,…,Spielen" with nine fields is
            // kept.
            if (line.Length != 9)
                break;

            localizator.ID.Add(line[0]);
            localizator.ENG.Add(line[1]);
            localizator.RUS.Add(line[2]);
            localizator.CHN.Add(line[3]);
            localizator.KOR.Add(line[4]);
            localizator.JPN.Add(line[5]);
            localizator.ESP.Add(line[6]);
            localizator.FRA.Add(line[7]);
            localizator.GER.Add(line[8]);
        }

        ParseLocalizator();
    }

    private void ParseLocalizator()
    {
        // This only logs; parsing continues, and an empty dictionary gives an empty array, so
        // every lookup takes the not-found path.
        if (localizator == null || localizator.ID.Count == 0)
            Log("Dictionary is Empty");

        int length = localizator.ID.Count;
        langWords = new Word[length];

        for (int i = 0; i < length; i++)
        {
            langWords[i] = new Word();
            langWords[i].ID = localizator.ID[i];
            // Words are added in column order, and GetWord indexes this list by (int)language, so
            // the Language enum's values must follow the same English-to-German order.
            langWords[i].words.Add(localizator.ENG[i]);
            langWords[i].words.Add(localizator.RUS[i]);
            langWords[i].words.Add(localizator.CHN[i]);
            langWords[i].words.Add(localizator.KOR[i]);
            langWords[i].words.Add(localizator.JPN[i]);
            langWords[i].words.Add(localizator.ESP[i]);
            langWords[i].words.Add(localizator.FRA[i]);
            langWords[i].words.Add(localizator.GER[i]);
        }

        if (OnLanguageChanged != null)
            OnLanguageChanged();
    }

    private void InitLocalizator()
    {
        localizator.ID = new List<string>();
        localizator.ENG = new List<string>();
        localizator.RUS = new List<string>();
        localizator.CHN = new List<string>();
        localizator.KOR = new List<string>();
        localizator.JPN = new List<string>();
        localizator.ESP = new List<string>();
        localizator.FRA = new List<string>();
        localizator.GER = new List<string>();
    }

    public string GetWord(string ID)
    {
        // Lets a lookup that runs before Awake has loaded anything trigger the load itself.
        if (langWords == null && !isInitialized)
            Load();

        if (langWords == null)
            return ID;

        int length = langWords.Length;

        // Linear scan; with duplicate IDs, the first row wins.
        for (int i = 0; i < length; i++)
        {
            if(ID == langWords[i].ID)
                return langWords[i].words[(int)instance.language];
        }

        Debug.Log("There is no lines with ID " + ID);
        return ID;
    }

    private void Update()
    {
        if (oldLang != language)
        {
            oldLang = language;

            if (OnLanguageChanged != null)
                OnLanguageChanged();

            // Saving here means any change to language, however it was made, is remembered for the
            // next launch.
            Save();
        }
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }

}

/// <summary>
/// Column-wise buffer with one list per CSV column; the same index in every list belongs to the
/// same row.
/// </summary>
public class Localizator
{
    public List<string> ID;
    public List<string> ENG;
    public List<string> RUS;
    public List<string> CHN;
    public List<string> KOR;
    public List<string> JPN;
    public List<string> ESP;
    public List<string> FRA;
    public List<string> GER;
}

/// <summary>
/// One dictionary row: its ID and its translations, in column order.
/// </summary>
public class Word
{
    public string ID;
    public List<string> words = new List<string>();
}

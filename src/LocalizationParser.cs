/*
 * Downloads a Google spreadsheet as CSV and converts CSV text into LocalizationEntry rows.
 * DownloadAsync polls a WWW request each frame with a timeout, and the static
 * OnSpreadsheetDownloaded event reports each result, where empty text marks a failure.
 * GetEntriesFromDownloadedText reads the first row as a language header and maps each header cell
 * to a SystemLanguage through LocalizationProperties. It then turns every later row into an entry
 * and substitutes LocalizationEntry.empty for malformed rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public struct GoogleSpreadsheetResponse
{
    public string text;
    /// <summary>
    /// A null or empty text counts as failure; there is no separate error flag.
    /// </summary>
    public bool error { get { return string.IsNullOrEmpty(text); } }
}

public class LocalizationParser : MonoBehaviour
{
    [Space(6)]
    public bool isDebug = false;

    private string spreadsheetTitle;

    /// <summary>
    /// Seconds, measured by adding up Time.deltaTime while the request is polled.
    /// </summary>
    public float maxResponceTime = 5f;

    public delegate void SpreadsheetDownloaded(GoogleSpreadsheetResponse downloadedData);
    public static event SpreadsheetDownloaded OnSpreadsheetDownloaded;

    public void DownloadSpreadsheet(string _spreadsheetTitle)
    {
        // Does nothing once the dictionary already has entries, so no event fires in that case.
        if (LocalizationDictionary.isInitialized)
            return;

        spreadsheetTitle = _spreadsheetTitle;

        StartCoroutine("DownloadAsync");
    }

    private IEnumerator DownloadAsync()
    {
        float timer = 0f;
        // The URL asks Google's visualization query endpoint for CSV output of the spreadsheet
        // whose key is spreadsheetTitle.
        WWW webRequest = new WWW("https://docs.google.com/spreadsheets/d/" + spreadsheetTitle + "/gviz/tq?tqx=out:csv");

        while(!webRequest.isDone)
        {
            // The timer grows by one frame's deltaTime per poll; at 60 fps a 5-second limit is
            // reached after about 300 frames.
            timer = CheckAndGetResponceTime(timer);
            yield return null;
        }

        if (string.IsNullOrEmpty(webRequest.text))
        {
            BreakDownloading();
            yield break;
        }

        GoogleSpreadsheetResponse googleResponse;
        googleResponse.text = webRequest.text;
        
        NotifyAboutDownloaded(googleResponse);
    }

    private float CheckAndGetResponceTime(float _timer)
    {
        float newTime = _timer + Time.deltaTime;

        if (newTime >= maxResponceTime)
        {
            // On timeout, an empty result is reported and the coroutine is stopped by name.
            BreakDownloading();
        }

        return newTime;
    }

    private void BreakDownloading()
    {
        StopCoroutine("DownloadAsync");

        GoogleSpreadsheetResponse data;
        data.text = string.Empty;

        Logger.Log(isDebug, "Download stopped. Downloaded string is empty");
        NotifyAboutDownloaded(data);
    }

    private void NotifyAboutDownloaded(GoogleSpreadsheetResponse downloadedData)
    {
        if (OnSpreadsheetDownloaded != null)
            OnSpreadsheetDownloaded(downloadedData);
    }




    public static LocalizationEntry[] GetEntriesFromDownloadedText(string downloadedText)
    {
        // "\n"[0] is the newline char, so the text is split into one string per row.
        string[] rowsForUpdating = downloadedText.Split("\n"[0]);

        // Zero rows or a header-only row gives an empty array.
        if (IsLanguagesRowsEmpty(rowsForUpdating)) return new LocalizationEntry[0];

        string header = rowsForUpdating[0];
        rowsForUpdating = DeleteHeaderFromArray(rowsForUpdating);
        LocalizationEntry[] returnedEntries = GetInitializedEntries(rowsForUpdating.Length);
        SystemLanguage[] languages = GetLanguagesArray(header);

        for (int i = 0; i < rowsForUpdating.Length; i++)
        {
            returnedEntries[i] = ParseLineAndGetEntry(languages, rowsForUpdating[i]);
        }

        return returnedEntries;
    }

    private static bool IsLanguagesRowsEmpty(string[] languagesRows)
    {
        return languagesRows.Length <= 1;
    }

    private static string[] DeleteHeaderFromArray(string[] rowsForUpdating)
    {
        // Skip(1) drops the first element; the same helper removes the header row, the header's ID
        // column and each row's ID cell.
        return rowsForUpdating.Skip(1).ToArray();
    }

    private static LocalizationEntry[] GetInitializedEntries(int length)
    {
        LocalizationEntry[] entries = new LocalizationEntry[length];

        for (int i = 0; i < length; i++)
            entries[i] = new LocalizationEntry();

        return entries;
    }

    private static SystemLanguage[] GetLanguagesArray(string header)
    {
        string[] headerLanguages = TextParser.ParseCSVRowByQuotes(header);

        //Header equals Language
        headerLanguages = DeleteHeaderFromArray(headerLanguages);

        SystemLanguage[] languages = new SystemLanguage[headerLanguages.Length];

        for (int i = 0; i < headerLanguages.Length; i++)
            languages[i] = LocalizationProperties.GetLanguageByHeader(headerLanguages[i]);

        return languages;
    }

    private static LocalizationEntry ParseLineAndGetEntry(SystemLanguage[] languages, string languageRow)
    {
        string[] words = TextParser.ParseCSVRowByQuotes(languageRow);

        // A row with one cell or fewer, such as a blank trailing line, logs an error and becomes
        // the EMPTY entry.
        if (CountOfWordsIsToSmall(words))
            return LocalizationEntry.empty;

        string ID = words[0];
        words = DeleteHeaderFromArray(words); //Header equals ID

        // With a header of ID,ENG,RUS there are 2 languages, so a row holding 3 values after its
        // ID is rejected.
        if (CountOfWordsNotEqualCountOfLanguages(languages, words))
            return LocalizationEntry.empty;

        return FillAndGetEntry(languages, ID, words);
    }

    private static bool CountOfWordsIsToSmall(string[] wordsArray)
    {
        if (wordsArray.Length <= 1)
        {
            Debug.LogError("The line does not contain eny values");
            return true;
        }

        return false;
    }

    private static bool CountOfWordsNotEqualCountOfLanguages(SystemLanguage[] languages, string[] words)
    {
        if(words.Length != languages.Length)
        {
            Debug.LogError("Count of words does not equal count of languages");
            return true;
        }

        return false;
    }

    private static LocalizationEntry FillAndGetEntry(SystemLanguage[] languages, string id, string[] values)
    {
        LocalizationEntry entry = new LocalizationEntry();
        entry.ID = id;
        entry.values = new List<LocalizationValue>();

        for (int i = 0; i < values.Length; i++)
        {
            LocalizationValue newValue;
            newValue.language = languages[i];
            // "**" in a cell becomes a newline, which allows multi-line text in a single CSV cell.
            newValue.value = values[i].Replace("**", "\n");

            entry.values.Add(newValue);
        }

        return entry;
    }
}

/*
 * Fetches the current date from a web endpoint in a coroutine and falls back to the local clock
 * converted to UTC on error, timeout or unparsable reply. Either way, the result lands in the
 * static dateTime and fromServer fields and OnTimeReceived receives only its date part. GetTime
 * starts a request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurrentDate : MonoBehaviour {
    public static CurrentDate instance = null;

    public delegate void TimeReceived(DateTime _currentDate, bool _fromServer);
    public static event TimeReceived OnTimeReceived;

    /// <summary>
    /// Static result fields that later readers use; fromServer tells server time from local
    /// fallback.
    /// </summary>
    public static DateTime dateTime;
    public static bool fromServer;

    [Space(15)]

    public bool isDebug;

    public string url = "https://time-service.example/GetTime.php";

    /// <summary>
    /// Timeout in seconds, counted with scaled frame time.
    /// </summary>
    public float timeToBreak = 5;

    void Awake() {
        CreateSingleton();
    }

    /// <summary>
    /// The first instance wins; later ones remove only this component, not their GameObject.
    /// </summary>
    bool CreateSingleton() {
        if (instance == null) {
            instance = this;
            return true;
        } else {
            Destroy(this);
            return false;
        }
    }

    public void GetTime() {
        // Started by name so that StopCoroutine with the same name can halt it on timeout.
        StartCoroutine("GetTimeAsync");
    }

    IEnumerator GetTimeAsync() {
        Log("Старт получения даты с сервера: " + url);

        WWW www = new WWW(url);

        float time = 0;
        // Polls once per frame, adding elapsed time so the timeout check can fall back.
        while (!www.isDone) {
            time = GetAndCheckTimeStep(time);

            yield return null;
        }

        if (IsError(www.error)) {
            BreakDownloadingInfo();
            yield break;
        }

        ParseDownloadedDateTime(www.text);
    }

    float GetAndCheckTimeStep(float currentTime)
    {
        currentTime += Time.deltaTime;

        if (currentTime > timeToBreak)
        {
            BreakDownloadingInfo();
        }

        return currentTime;
    }

    void BreakDownloadingInfo() {
        StopCoroutine("GetTimeAsync");

        SetLocalDateTime();

        Log("Время, полученно НЕ ИЗ ИНТЕРНЕТА: " + dateTime);
    }

    bool IsError(string error) {
        return !string.IsNullOrEmpty(error);
    }

    void ParseDownloadedDateTime(string data) {
        Log("Получили информацию из интернета: " + data);

        try {
            // Expects "day.month.year/hour:minute:second"; a missing part, non-numeric text or
            // out-of-range value throws and is caught below.
            string[] dataString = data.Split('/');
            string[] dateString = dataString[0].Split('.');

            int days = ConvertToInt(dateString[0]);
            int month = ConvertToInt(dateString[1]);
            int years = ConvertToInt(dateString[2]);

            string[] timeString = dataString[1].Split(':');

            int hour = ConvertToInt(timeString[0]);
            int minute = ConvertToInt(timeString[1]);
            int second = ConvertToInt(timeString[2]);

            dateTime = new DateTime(years, month,
                days, hour,
                minute, second);
        } catch (Exception) {
            BreakDownloadingInfo();
            return;
        }

        // Set only after a successful parse, so the fallback path leaves it false.
        fromServer = true;

        NotifyAboutParsedDateTime();
    }

    int ConvertToInt(string word) {
        return Convert.ToInt32(word);
    }

    void NotifyAboutParsedDateTime() {
        if (OnTimeReceived != null) {
            // The time of day is dropped; listeners get the date only.
            OnTimeReceived(dateTime.Date, fromServer);
        }

        Log("Downloaded from SERVER: " + fromServer + ", date: " + dateTime.Date);
    }

    void SetLocalDateTime() {
        // Local time is converted to UTC with the system time zone.
        dateTime = ConvertToUTC(DateTime.Now);
        fromServer = false;

        NotifyAboutParsedDateTime();
    }

    DateTime ConvertToUTC(DateTime _dateTime) {
        return TimeZone.CurrentTimeZone.ToUniversalTime(_dateTime);
    }

    void Log(string line) {
        // Logging appears only when isDebug is set in the Inspector.
        if (isDebug) {
            Debug.Log(line);
        }
    }
}

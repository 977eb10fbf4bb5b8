/*
 * Lists game languages, English first as zero, and pairs a text header with a Unity
 * SystemLanguage.
 */
using System;
using UnityEngine;

public enum Language {
    English,
    Russuan,
    Chinese,
    Korean,
    Japanese,
    Spanish,
    French,
    German
}

[Serializable]
public struct LanguageHeaderCorrelation {
    public string header;
    public SystemLanguage language;
}

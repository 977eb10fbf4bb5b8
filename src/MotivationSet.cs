/*
 * Serializable pairing of a motivation rating with the phrase IDs to choose from for it.
 */
using System;
using UnityEngine;

[Serializable]
public class MotivationSet
{
    public enum MotivationSetType
    {
        NotBad,
        Good,
        Perfect
    }

    public MotivationSetType type;
    public string[] phraseIDs;
}

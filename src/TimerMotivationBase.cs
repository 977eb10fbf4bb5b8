/*
 * Picks a random localized phrase for a motivation rating from the sets assigned in the inspector.
 */
using UnityEngine;

public class TimerMotivationBase : MonoBehaviour
{
    public MotivationSet[] motivationSets;

    public string GetRandomMotivation(MotivationSet.MotivationSetType type)
    {
        MotivationSet set = FindSetOfType(type);

        // A missing set, which is logged, or an empty phrase list gives an empty string.
        if (set == null || set.phraseIDs.Length == 0)
            return string.Empty;

        // The int Random.Range excludes its maximum, so three phrases give index 0, 1 or 2.
        string phraseID = set.phraseIDs[Random.Range(0, set.phraseIDs.Length)];
        return LocalizationDictionary.GetWords(phraseID);
    }

    private MotivationSet FindSetOfType(MotivationSet.MotivationSetType type)
    {
        foreach (MotivationSet set in motivationSets)
        {
            if (set.type == type)
                return set;
        }

        Debug.LogError("Can not find motivation set of type: " + type);
        return null;
    }
}

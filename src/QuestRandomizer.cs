/*
 * Picks a random QuestType by enum index, stepping past a given type and past the all-time
 * counterpart of a given session type.
 */
using System;
using UnityEngine;

public abstract class QuestRandomizer
{
    public static QuestType GetRandomQuestTypeExcept(QuestType exceptOfType)
    {
        int startIndex = 1;
        int ceilingIndex = Enum.GetNames(typeof(QuestType)).Length;

        // Range excludes the ceiling and starts at 1, so index 0 is never drawn. With eight names,
        // the draw is 1 to 7.
        int randomedIndex = UnityEngine.Random.Range(startIndex, ceilingIndex);
        QuestType questType = (QuestType)randomedIndex;

        if (questType == exceptOfType)
        {
            randomedIndex = AddAndClampIndex(randomedIndex, startIndex, ceilingIndex);
            questType = (QuestType)randomedIndex;
        }
        // Correlation on antagonists
        if (exceptOfType == QuestType.HoldBirdsSession && questType == QuestType.HoldBirdsTotal)
        {
            randomedIndex = AddAndClampIndex(randomedIndex, startIndex, ceilingIndex);
        }
        else if (exceptOfType == QuestType.HoldTimeSession && questType == QuestType.HoldTimeTotal)
        {
            randomedIndex = AddAndClampIndex(randomedIndex, startIndex, ceilingIndex);
        }
        else if (exceptOfType == QuestType.KickBirdsSession && questType == QuestType.KickBirdsTotal)
        {
            randomedIndex = AddAndClampIndex(randomedIndex, startIndex, ceilingIndex);
        }

        // Casts again because the pair checks above change only the index.
        questType = (QuestType)randomedIndex;

        return questType;
    }

    /// <summary>
    /// Moves to the next index and wraps to startIndex, so with a ceiling of 8, index 7 becomes 1.
    /// </summary>
    static int AddAndClampIndex(int index, int startIndex, int ceilingIndex)
    {
        index++;
        if (index >= ceilingIndex)
        {
            return startIndex;
        }
        return index;
    }
}

/*
 * Quest definition asset that also holds its live progress. InitializeQuest draws a target between
 * minValue and maxValue and zeroes progress, and Register counts one step. GetInfo and SetInfo
 * move the type, target and progress to and from QuestSaveData for storage.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Quest", menuName = "ScrObs/Quest")]
public class Quest : ScriptableObject
{
    public QuestType type;
    public string titleCode;
    public string descCode;
    public int scoreReward;

    public int minValue;
    public int maxValue;

    [Space(6)]
    public bool sessionValue;

    public int targetValue { get; private set; }
    public int currentValue { get; private set; }

    /// <summary>
    /// A quest is done once its progress reaches the target.
    /// </summary>
    public bool isComplete
    {
        get
        {
            return (currentValue >= targetValue);
        }
    }

    public QuestSaveData GetInfo()
    {
        QuestSaveData info = new QuestSaveData();
        info.currentValue = currentValue;
        info.targetValue = targetValue;
        info.type = type;

        return info;
    }

    public void SetInfo(QuestSaveData data)
    {
        currentValue = data.currentValue;
        targetValue = data.targetValue;
    }

    public void InitializeQuest()
    {
        targetValue = GetRandomTargetValue();
        currentValue = 0;
    }

    public int GetRandomTargetValue()
    {
        // Random.Range with ints excludes its upper bound, so adding one makes maxValue reachable.
        // For example, minValue 3 and maxValue 5 give 3, 4 or 5.
        return Random.Range(minValue, NextTo(maxValue));
    }

    int NextTo(int currentNumb)
    {
        return currentNumb + 1;
    }

    public void Register()
    {
        currentValue++;
    }

    public string GetTitle()
    {
        return LocalizationDictionary.GetWords(titleCode) + " " + targetValue;
    }

    public string GetValueString()
    {
        return (currentValue + " / " + targetValue);
    }

    public string GetInfoToString()
    {
        return titleCode + " " + targetValue;
    }

    public override string ToString()
    {
        return "Quest loaded. type = " + type + ", target = " + targetValue + ", current = " + currentValue;
    }

    /// <summary>
    /// Only session quests lose their progress at a game start; others keep counting across games.
    /// </summary>
    public void Reset()
    {
        if (sessionValue == true)
        {
            currentValue = 0;
        }
    }
}

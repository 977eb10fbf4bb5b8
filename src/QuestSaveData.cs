/*
 * Serializable quest state that QuestManager writes to and reads from JSON.
 */
using UnityEngine;

[System.Serializable]
public class QuestSaveData
{
    public QuestType type;
    public int targetValue;
    public int currentValue;
}

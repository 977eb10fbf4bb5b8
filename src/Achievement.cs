/*
 * Serializable record pairing an achievement's text IDs, type, level and icon with the value that
 * completes it.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string titleID;
    public string descriptionID;
    public AchievementType type;
    public AchievementLevel level;
    public Sprite icon;
    public int completeValue;
}

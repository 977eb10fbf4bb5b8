/*
 * Asset holding all-time totals for time, birds held, birds kicked and quests, with no logic of
 * its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementsData", menuName = "UserRetention/AchievementsData")]
public class AchievementsData : ScriptableObject
{
    public int allTimeTime;
    public int allTimeBirds;
    public int allTimeBirdsKicked;
    public int allTimeQuests;
}

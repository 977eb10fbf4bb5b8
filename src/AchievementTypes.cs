/*
 * Declares three achievement enums: AchType, which BalanceTimer passes to AchManager each second,
 * a fuller AchievementType list, and tier levels. None is zero in each, so an unset field equals
 * None.
 */
using UnityEngine;

public enum AchType {
    None = 0,
    BalanceTimeOL,
    ScoresOL,
    BalanceAT,
    HoldBirdsAT,
    KickBirdsAT,
    BalanceMaster,
    WeeklyPlayer
}

public enum AchievementType {
    None = 0,
    TimeOneLive,
    TimeAllTime,
    ScoreOneLife,
    ScoreAllTime,
    BirdAllTime,
    KickBirdAllTime,
    MasterOfBalanceBegin,
    MasterOfBalance,
    BuySkin,
    CollectAllSkins,
    AdditionalQuest,
    WeekPlayer
}

public enum AchievementLevel {
    None = 0,
    OnlyOneLevel,
    FirstLevel,
    SecondLevel,
    ThirdLevel,
}

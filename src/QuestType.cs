/*
 * Names quest goals counted per session or in total, plus a balance count.
 */
using UnityEngine;

public enum QuestType {
    None = 0,
    HoldTimeSession,
    HoldTimeTotal,
    HoldBirdsSession,
    HoldBirdsTotal,
    KickBirdsSession,
    KickBirdsTotal,
    BalanceCount
}

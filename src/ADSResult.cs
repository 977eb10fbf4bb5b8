/*
 * Lists ad outcomes: none, a doubled money reward, or a session start.
 */
using UnityEngine;

public enum ADSResult {
    None = 0,
    DoubleMoneyReward,
    StartSession
}

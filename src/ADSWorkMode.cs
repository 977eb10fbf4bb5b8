/*
 * Selects how ads run: disabled, in test mode, or live.
 */
using UnityEngine;

public enum ADSWorkMode {
    WithoutADS = 0,
    ADS_TestMode,
    ADS_WorkMode
}

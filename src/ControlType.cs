/*
 * Names input platforms with fixed values: PC 0, Android 1, iPhone 2.
 */
using UnityEngine;

public enum ControlType {
    PC = 0,
    Android = 1,
    iPhone = 2
}

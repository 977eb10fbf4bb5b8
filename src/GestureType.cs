/*
 * Names recognized touch gestures: taps, hold, move and four swipe directions.
 */
using UnityEngine;

public enum GestureType {
    None = 0,
    Tap,
    DoubleTap,
    Hold,
    Move,
    SwipeLeft,
    SwipeRight,
    SwipeUp,
    SwipeDown
}

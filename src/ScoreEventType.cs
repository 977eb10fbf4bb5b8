/*
 * Names score events: per-second and per-bird ticks, bird departures and kicks, and day-numbered
 * events.
 */
using UnityEngine;

public enum ScoreEventType {
    None = 0,
    OneSec,
    OneBirdSec,
    TwoBirdSec,
    ThreeBirdSec,
    FourBirdSec,
    FiveBirdSec,
    BirdFlyAway,
    BirdKick,
    DayOne,
    DayTwo,
    DayThree,
    DayFour,
    DayFive,
    DaySix
}

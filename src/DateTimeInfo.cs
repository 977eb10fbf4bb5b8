/*
 * Pairs a date with a flag marking whether it is the first day.
 */
using System;
using UnityEngine;

public struct DateTimeInfo {
    public DateTime date;
    public bool itIsFirstDay;
}

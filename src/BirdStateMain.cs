/*
 * Names a bird's main states: none, flying or seated.
 */
using UnityEngine;

public enum BirdStateMain {
    None = 0,
    Fly,
    Seat
}

/*
 * Names a bird's states: none, flying or seated.
 */
using UnityEngine;

public enum BirdState {
    None = 0,
    Fly,
    Seat
}

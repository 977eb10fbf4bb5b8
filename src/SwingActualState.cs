/*
 * Names the swing's running states: none, playing or stopped.
 */
using UnityEngine;

public enum SwingActualState {
    None = 0,
    PlayMode,
    Stop,
}

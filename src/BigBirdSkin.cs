/*
 * Groups the five sprites that make up one big bird's look, serializable for the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct BigBirdSkin {
    public Sprite body, wingBack, wingForward, browLeft, browRight;
}

/*
 * Serializable data for one seat point: the transform a bird lands on, the swing acceleration it
 * adds and the direction of its impulse.
 */
using UnityEngine;

[System.Serializable]
public class BirdPoint
{
    public Transform point;
    [Range(-0.5f, 2f)]
    public float influence;
    public int clockwise = -1;
}

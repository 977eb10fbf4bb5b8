/*
 * Plays sweat particles while the parent hinge angle, in either direction, is at or beyond a
 * threshold: the upper limit reduced by indent percent. The particles stop when the angle drops
 * below that threshold or when GameManager raises OnGameStop.
 */
using UnityEngine;

public class SweatController : MonoBehaviour
{
    public ParticleSystem sweat;
    private HingeJoint2D swing;
    private float max;

    [Range(0, 100)]
    public float indent = 50;

    private float angleNormalized
    {
        get
        {
            return GetNormalized();
        }
    }

    private void Awake()
    {
        swing = GetComponentInParent<HingeJoint2D>();
        // With a limit of 60 and an indent of 50, the threshold is 30°, so |angle| ≥ 30 plays the
        // effect.
        max = swing.limits.max * (1 - indent * 0.01f);
        // Unsubscribed in OnDestroy so the static event stops calling into a destroyed component.
        GameManager.OnGameStop += Stop;
    }

    private void OnDestroy()
    {
        GameManager.OnGameStop -= Stop;
    }

    private void Update()
    {
        if (angleNormalized >= 1)
        {
            Play();
        }
        else if(angleNormalized < 1 && sweat.isPlaying)
        {
            Stop();
        }
    }

    private float GetNormalized()
    {
        float value = Mathf.Abs(swing.jointAngle / max);
        return value;
    }

    private void Stop()
    {
        if (!sweat.isPlaying)
            return;
        sweat.Stop();
    }

    private void Play()
    {
        if (sweat.isPlaying)
            return;
        sweat.Play();
    }
}

/*
 * Plays a star particle effect when the parent hinge swings past a threshold angle. Awake derives
 * the threshold from the hinge's upper limit and indent. Update divides the joint angle by that
 * threshold and plays the effect while the ratio lies in [1, 2).
 */
using UnityEngine;

public class StarGlareController : MonoBehaviour
{
    public ParticleSystem star;
    private HingeJoint2D swing;
    private float max;

    [Range(-100, 100)]
    public float indent = 90;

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
        // With a limit of 60 and an indent of 90, the threshold is 60 × 0.1 = 6°. A negative
        // indent flips the side: -30 gives -60 × 0.7 = -42°, so the glare fires for angles from
        // -42 down to -84.
        max = swing.limits.max * (1 - indent * 0.01f);
        if(indent < 0)
        {
            max = -swing.limits.max * ((indent * 0.01f) + 1);
        }
    }

    private void Update()
    {
        if (angleNormalized >= 1 && angleNormalized < 2)
        {
            Play();
        }
    }

    private float GetNormalized()
    {
        float value = swing.jointAngle / max;
        return value;
    }

    private void Play()
    {
        // A running effect is not restarted.
        if (star.isPlaying)
            return;
        star.Play();
    }
}

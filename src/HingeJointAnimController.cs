/*
 * Drives an Animator float from how far a parent HingeJoint2D has swung, given as a 0 to 1
 * fraction of the joint's upper angle limit and updated every frame.
 */
using UnityEngine;

public class HingeJointAnimController : MonoBehaviour
{
    public Animator animator;
    public string animFloatName;
    protected HingeJoint2D swing;
    protected float max;
    protected float angleNormalized { get { return GetNormalized(); } }

    private void Awake()
    {
        swing = GetComponentInParent<HingeJoint2D>();
        max = swing.limits.max;
    }

    private void Update()
    {
        AnimControl();
    }

    private void AnimControl()
    {
        animator.SetFloat(animFloatName, angleNormalized);
    }

    private float GetNormalized()
    {
        // With a max of 45 and a jointAngle of -30, the result is |-30/45| ≈ 0.67; angles past the
        // limit on either side clamp to 1.
        float normalizedAngle = Mathf.Clamp(Mathf.Abs(swing.jointAngle / max), 0, 1);
        return normalizedAngle;
    }
}

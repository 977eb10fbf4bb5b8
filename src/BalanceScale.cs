/*
 * Turns a normalized balance reading into a pointer tilt of at most 50 degrees either way plus a
 * side signal on the sibling animator, and Update keeps the pointer's z rotation matching the
 * stored value.
 */
using UnityEngine;

public class BalanceScale : MonoBehaviour
{
    [SerializeField, Range(-50, 50)]
    public float value;
    [SerializeField]
    public RectTransform pointerPivot;
    private BalanceScaleAnimator animator;

    private const float MAX_ANGLE = 50f;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        animator = GetComponent<BalanceScaleAnimator>();
    }

    public void UpdateValueNormalized(float newValueInverted)
    {
        UpdateAnimator(newValueInverted);

        // The signal uses the raw input but the angle uses the clamped, negated input: 0.8 plays
        // the right signal and stores -40 degrees, while -2 plays the left signal and stores 50.
        float clampedValue = -Mathf.Clamp(newValueInverted, -1f, 1f);
        value = clampedValue * MAX_ANGLE;
    }

    private void UpdateAnimator(float newValue)
    {
        if (newValue > 0.7f)
        {
            animator.PlayRightSignal();
        }
        else
        if (newValue < -0.7f)
        {
            animator.PlayLeftSignal();
        }
        else
        {
            animator.PlayIdle();
        }
    }

    private void Update()
    {
        // localEulerAngles gives z in 0 to 360, so a negative value like -40 reads back as 320 and
        // the rotation is written again each frame.
        if (pointerPivot.localEulerAngles.z != value)
        {
            UpdateValue(value);            
        }
    }

    private void UpdateValue(float newValue)
    {
        value = ClampValue(newValue);

        Vector3 newLocalRotation = pointerPivot.localEulerAngles;
        newLocalRotation.z = value;
        pointerPivot.localEulerAngles = newLocalRotation;
    }

    private float ClampValue(float clampingValue)
    {
        return Mathf.Clamp(clampingValue, -MAX_ANGLE, MAX_ANGLE);
    }
}

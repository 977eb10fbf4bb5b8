/*
 * Sets the sibling Animator's integer parameter "balance_side" to -1 for left, 0 for idle or 1 for
 * right. The Animator is fetched in Awake, so the Play methods must not be called before it runs.
 */
using UnityEngine;

public class BalanceScaleAnimator : MonoBehaviour
{
    private Animator animator;

    private const string INT_BALANCE_SIDE = "balance_side";
    private const int LEFT_SIDE = -1;
    private const int RIGHT_SIDE = 1;
    private const int IDLE = 0;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayIdle()
    {
        animator.SetInteger(INT_BALANCE_SIDE, IDLE);
    }

    public void PlayLeftSignal()
    {
        animator.SetInteger(INT_BALANCE_SIDE, LEFT_SIDE);
    }

    public void PlayRightSignal()
    {
        animator.SetInteger(INT_BALANCE_SIDE, RIGHT_SIDE);
    }
}

/*
 * Fires the sibling Animator's "fail" or "succeed" trigger for a bank purchase result. The
 * Animator is fetched in Awake, so the Play calls must come after it.
 */
using UnityEngine;

public class BankItemAnimator : MonoBehaviour
{
    private Animator animator;

    private const string PURCHASE_FAIL_TRIGGER = "fail";
    private const string PURCHASE_SUCCEED_TRIGGER = "succeed";

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayPurchaseFail()
    {
        animator.SetTrigger(PURCHASE_FAIL_TRIGGER);
    }

    public void PlayPurchaseSucceed()
    {
        animator.SetTrigger(PURCHASE_SUCCEED_TRIGGER);
    }
}

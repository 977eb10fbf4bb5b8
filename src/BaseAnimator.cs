/*
 * Base for components that drive an Animator. Awake caches the Animator on the same object, and
 * subclasses then set triggers and bools by name through the protected helpers.
 */
using UnityEngine;

public class BaseAnimator : MonoBehaviour
{
    // - var - protected - 

    protected Animator animator;

    // - метод - protected - virtual - override -

    protected virtual void Awake()
    {
        // A subclass that overrides Awake must call this base version, or animator stays null and
        // every helper throws.
        BaseInitialize();
    }

    // - метод - личный - 

    private void BaseInitialize()
    {
        animator = GetComponent<Animator>();
    }

    // - метод - protected - 

    protected void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    protected void SetBoolTrue(string booleanName)
    {
        animator.SetBool(booleanName, true);
    }

    protected void SetBoolFalse(string booleanName)
    {
        animator.SetBool(booleanName, false);
    }
}

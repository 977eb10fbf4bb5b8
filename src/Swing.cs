/*
 * Singleton that drives the swing's Animator through triggers. show and hide play transitions,
 * while hidden switches to the hidden state at once; the last Awake to run assigns instance.
 */
using UnityEngine;

public class Swing : MonoBehaviour
{
    public static Swing instance;

    public Animator animator;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void ShowSwing()
    {
        animator.SetTrigger("show");
    }

    public void HideSwing()
    {
        animator.SetTrigger("hide");
    }

    public void HideImmediately()
    {
        animator.SetTrigger("hidden");
    }
}

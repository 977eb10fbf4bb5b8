/*
 * Base for screens: showing and hiding set the Animator bool "shown", and the Animator is fetched
 * from the same object on each call. Initialize is an empty hook.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
    private const string BOOL_SHOWN = "shown";

    public virtual void Initialize()
    {
    }

    public virtual void ShowAnim()
    {
        SetShown(true);
    }

    public virtual void HideAnim()
    {
        SetShown(false);
    }

    private void SetShown(bool isShown)
    {
        GetComponent<Animator>().SetBool(BOOL_SHOWN, isShown);
    }
}

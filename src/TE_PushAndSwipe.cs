/*
 * Animates one CanvasGroup at a time: it fades and scales in, stays for lifeTime, then fades and
 * shrinks to nothing. If Play is called while a group is showing, the new group is kept as
 * pending. The current group is faded out at once, and the pending one then plays from the start.
 * Each phase starts through a method that stops all coroutines first, so only one phase runs at a
 * time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TE_PushAndSwipe : MonoBehaviour
{
    public Text testField;
    public CanvasGroup testCanvasGroup;

    public float appearanceDuration = 1f, lifeTime = 1f, disappearanceDuration = 1f;
    [Range(0, 1)]
    public float startScale = 0.8f;

    CanvasGroup cg, poolCG;
    float scale, step;
    float timer;
    bool disappearanceWork;

    public void Play(CanvasGroup _cg)
    {
        // A second call during a switch restarts the fade-out from full opacity and replaces the
        // pending group.
        if (cg != null)
        {
            StopAllCoroutines();
            poolCG = _cg;
            StartCoroutine("SwitchEffect");
        }
        else
        {
            Stop();
            cg = _cg;
            StartAppearance();
        }
    }

    public void Stop()
    {
        StopAllCoroutines();
        cg = null;
        poolCG = null;
        disappearanceWork = false;
    }

    void StartAppearance()
    {
        StopAllCoroutines();
        StartCoroutine("AppearanceAsync");
    }

    void StartLife()
    {
        StopAllCoroutines();
        StartCoroutine("LifeTime");
    }

    void StartDisappearance()
    {
        StopAllCoroutines();
        StartCoroutine("DisappearanceAsync");
    }

    IEnumerator SwitchEffect()
    {
        StartCoroutine("DisappearanceAsync");

        yield return null;

        while (disappearanceWork)
            yield return null;
    }

    IEnumerator AppearanceAsync()
    {
        PreSetupAppearance();

        while (timer <= 1f)
        {
            AppearanceStep();
            yield return null;
        }

        // Snaps to exact final values because the last step can overshoot.
        cg.alpha = 1;
        cg.transform.localScale = Vector3.one;
        StartLife();
    }

    void PreSetupAppearance()
    {
        scale = startScale;
        cg.transform.localScale = new Vector3(scale, scale, scale);
        cg.alpha = 0;
        timer = 0;
    }

    /// <summary>
    /// Alpha and scale advance together so that both finish as timer reaches 1. With duration 1,
    /// deltaTime 0.1 and startScale 0.8, each frame adds 0.1 alpha and 0.02 scale.
    /// </summary>
    void AppearanceStep()
    {
        step = Time.deltaTime / appearanceDuration;
        cg.alpha += step;
        scale += step * (1 - startScale);
        cg.transform.localScale = new Vector3(scale, scale, scale);
        timer += step;
    }

    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(lifeTime);
        StartDisappearance();
    }

    IEnumerator DisappearanceAsync()
    {
        disappearanceWork = true;
        PreSetupDisappearance();

        while (timer < 1)
        {
            DisappearanceStep();
            yield return null;
        }

        cg.alpha = 0;
        cg.transform.localScale = Vector3.zero;

        // The pending group is read before Stop clears it, then played as a fresh appearance.
        CanvasGroup nextCG = poolCG;
        Stop();

        disappearanceWork = false;
        if (nextCG != null)
            Play(nextCG);
    }

    void PreSetupDisappearance()
    {
        scale = 1;
        cg.transform.localScale = new Vector3(scale, scale, scale);
        cg.alpha = 1;
        timer = 0;
    }

    void DisappearanceStep()
    {
        step = Time.deltaTime / disappearanceDuration;
        cg.alpha -= step;
        scale -= step;
        cg.transform.localScale = new Vector3(scale, scale, scale);
        timer += step;
    }
}

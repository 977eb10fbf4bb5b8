/*
 * Animates the game-over experience slider. PreSetupBars puts both sliders at the current level
 * fraction. Then one of two coroutines moves newExperienceBar from a start value, either to the
 * end of the bar (after which both sliders reset to zero) or to a given target. isBusy lets only
 * one animation run; a call made while busy returns null, and a caller that yields null waits just
 * one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenBars : MonoBehaviour
{
    [SerializeField]
    public Slider oldExperienceBar;
    [SerializeField]
    public Slider newExperienceBar;

    [SerializeField]
    public float transitionDuration;

    private float oldValueNormalized;
    private float newValueNormalized;
    private bool isBusy;

    public void PreSetupBars()
    {
        float normalized = LevelManager.instance.GetLevelScoresNormalized();        
        oldExperienceBar.value = normalized;
        newExperienceBar.value = normalized;
    }

    private const float END_BAR_VALUE = 1f;

    public Coroutine ShowTransiteLevelAnimation(float fromValueNormalized)
    {
        if (isBusy == false)
        {
            oldValueNormalized = fromValueNormalized;

            isBusy = true;
            return StartCoroutine("TransiteAnimationAsync");
        }

        return null;
    }

    private IEnumerator TransiteAnimationAsync()
    {
        float transitionNormalized = 0f;

        while(transitionNormalized < 1f)
        {
            yield return null;
            ApplyFillingInToValue(transitionNormalized, END_BAR_VALUE);

            // Each frame adds deltaTime divided by transitionDuration. With 0.5 seconds at 60
            // frames per second that is about 0.033 a frame, so the animation takes roughly 30
            // frames.
            transitionNormalized += GetStep();
        }

        oldExperienceBar.value = 0f;
        newExperienceBar.value = 0f;
        
        isBusy = false;
    }

    private void ApplyFillingInToValue(float transitionNormalized, float toValue)
    {
        float newValue = Mathf.Lerp(oldValueNormalized, toValue, transitionNormalized);
        newExperienceBar.value = newValue;
    }


    private float GetStep()
    {
        return Time.deltaTime / transitionDuration;
    }
    
    public Coroutine ShowExperienceAnimation(float fromValueNormalized, float toValueNormalized)
    {
        if(isBusy == false)
        {
            oldValueNormalized = fromValueNormalized;
            newValueNormalized = toValueNormalized;

            isBusy = true;
            return StartCoroutine("ExperienceAnimation");
        }

        return null;
    }

    private IEnumerator ExperienceAnimation()
    {
        float transitionNormalized = 0f;

        while (transitionNormalized < 1f)
        {
            yield return null;
            ApplyFillingInToValue(transitionNormalized, newValueNormalized);

            transitionNormalized += GetStep();
        }

        // Applies the exact target, because the loop can stop with the bar slightly short of it.
        transitionNormalized = 1f;
        ApplyFillingInToValue(transitionNormalized, newValueNormalized);

        isBusy = false;
    }
}

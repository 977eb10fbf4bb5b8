/*
 * Relays animation events to three UnityEvents set in the inspector. Each public method invokes
 * its matching event, so an animation clip that calls the method fires whatever scene callbacks
 * are wired to it.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationTrigger : MonoBehaviour
{
    public UnityEvent OnEnimationTriggered_1;
    public UnityEvent OnEnimationTriggered_2;
    public UnityEvent OnEnimationTriggered_3;

    public void AnimationTriggered_1()
    {
        OnEnimationTriggered_1.Invoke();
    }

    public void AnimationTriggered_2()
    {
        OnEnimationTriggered_2.Invoke();
    }
    
    public void AnimationTriggered_3()
    {
        OnEnimationTriggered_3.Invoke();
    }
}

/*
 * Holds the swing's play or stop state in a static property that SwingBalancing reads for shouts;
 * StartSwing and StopSwing on the Awake singleton set it, and IsPlaying is true only in PlayMode.
 */
using UnityEngine;

public class SwingState : MonoBehaviour 
{
    public static SwingState instance;
    public static SwingActualState state { get; private set; }

    public static bool IsPlaying{
        get{
            return state == SwingActualState.PlayMode;
        }
    }
    void Awake()
    {
        CreateSingleton();    
    }

    void CreateSingleton()
    {
        instance = this;
    }

    public void StartSwing()
    {
        state = SwingActualState.PlayMode;
    }

    public void StopSwing()
    {
        state = SwingActualState.Stop;
    }
}

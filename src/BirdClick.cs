/*
 * Turns the global bird-click event into a single kick. Each instance subscribes to
 * CustomInput.OnBirdClick, ignores events meant for other birds or for an idle bird, and kicks its
 * Bird at most once until Bird.Fly calls Reset.
 */
using UnityEngine;

[RequireComponent(typeof(Bird))]
public class BirdClick : MonoBehaviour
{
    public bool isDebug;
    
    private Bird bird;

    private bool isClicked;

    private void Awake()
    {
        bird = GetComponent<Bird>();
        // Unsubscribed in OnDestroy so the static event stops calling a destroyed bird.
        CustomInput.OnBirdClick += Click;
    }

    private void OnDestroy()
    {
        CustomInput.OnBirdClick -= Click;
    }

    private void Click(BirdClick bc)
    {
        if(bc != this)
        {
            return;
        }

        if (bird.state == BirdStateMain.None)
            return;

        if (isClicked)
            return;

        isClicked = true;

        // Flying and seated birds are both kicked; the branches differ only in the log line.
        if (bird.state == BirdStateMain.Fly)
        {
            bird.KickAway();
            Log("Кликнули по летящей птичке.");
        }
        else if (bird.state == BirdStateMain.Seat)
        {
            bird.KickAway();
            Log("Кликнули по сидящей птичке.");
        }
    }

    private void Log(string line)
    {
        if (!isDebug)
            return;

        Debug.Log(line);
    }

    public void Reset()
    {
        isClicked = false;
    }
}

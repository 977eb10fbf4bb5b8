/*
 * Counts rounds and, on every showEveryRound-th round, starts a rewarded video whose reward starts
 * the session.
 */
using UnityEngine;

public class ADSSessionTracker : MonoBehaviour
{
    public static ADSSessionTracker instance;

    [SerializeField]
    public int showEveryRound = 3;

    private int roundsCount;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public bool NeedToShowAD()
    {
        // Every call counts, so with 3 the calls 3, 6 and 9 show the ad.
        roundsCount++;

        if (!IsADRound() || ADS.instance.workMode == ADSWorkMode.WithoutADS)
            return false;

        ADS.instance.ShowUnskippedVideo(ADSResult.StartSession);
        return true;
    }

    private bool IsADRound()
    {
        // A value of zero or less turns ads off, and it also keeps the modulo from dividing by
        // zero.
        return showEveryRound > 0 && roundsCount % showEveryRound == 0;
    }
}

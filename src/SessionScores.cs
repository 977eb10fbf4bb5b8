/*
 * Accumulates the current game's points in five static buckets that reset on
 * GameManager.OnGameStart and sum into totalScores. Gameplay calls the Add methods, which add the
 * inspector multipliers. QuestManager adds quest rewards through AddDoneObjectivesScores.
 */
using UnityEngine;

public class SessionScores : MonoBehaviour
{
    public static SessionScores instance = null;

    public int sessionTimeMultiple = 1;

    public int birdSeatingTimeMultiple = 1;

    public int kickingBirdsMultiple = 1;
    public int birdFlyingAwayMultiple = 1;

    /// <summary>
    /// These are static so other code can read them without the instance, and any SessionScores
    /// components share them.
    /// </summary>
    public static int sessionTimeScores { get; private set; }
    public static int birdSeatingTimeScores { get; private set; }
    public static int kickingBirdsScores { get; private set; }
    public static int doneObjectivesScores { get; private set; }
    public static int birdFlyingAwayScores { get; private set; }

    public static int totalScores { get { return sessionTimeScores + birdSeatingTimeScores + kickingBirdsScores + doneObjectivesScores + birdFlyingAwayScores; } }


    void Awake()
    {
        CreateSingleton();
        SignOnStartGameEvent();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void SignOnStartGameEvent()
    {
        GameManager.OnGameStart += Reset;
    }

    /// <summary>
    /// Only the earned points are cleared; the multipliers keep their inspector values.
    /// </summary>
    void Reset()
    {
        sessionTimeScores = 0;
        birdSeatingTimeScores = 0;
        kickingBirdsScores = 0;
        doneObjectivesScores = 0;
        birdFlyingAwayScores = 0;
    }

    void OnDestroy()
    {
        UnsignOnStartGameEvent();
    }

    void UnsignOnStartGameEvent()
    {
        GameManager.OnGameStart -= Reset;
    }

    public void AddSessionTimeScores()
    {
        sessionTimeScores += sessionTimeMultiple;
    }

    /// <summary>
    /// Scales by the number of seated birds, so multiplier 1 and 3 birds add 3 points.
    /// </summary>
    public void AddBirdSeatingTimeScores(int birdCountSeatAtTheTime)
    {
        birdSeatingTimeScores += birdSeatingTimeMultiple * birdCountSeatAtTheTime;
    }

    public void AddKickingBirdsScores()
    {
        kickingBirdsScores += kickingBirdsMultiple;
    }

    public void AddDoneObjectivesScores(int scoresCount)
    {
        doneObjectivesScores += scoresCount;
        Debug.Log("Quest done, reward: " + scoresCount);
    }

    public void AddBirdFlyingAwayScores()
    {
        birdFlyingAwayScores += birdFlyingAwayMultiple;
    }
}

/*
 * Converts session points to money by integer division with an exchange rate.
 * SetDoubleMultiplicator halves the rate, and each game start restores it.
 */
using UnityEngine;

public class ScoresToMoneyConverter : MonoBehaviour
{
    public static ScoresToMoneyConverter instance;

    public int scoresToMoneyExchangeRate = 30;

    int defExchangeRate;

    void Awake()
    {
        CreateSingleton();
        Initialize();
        SignOnStartGameEvent();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void Initialize()
    {
        defExchangeRate = scoresToMoneyExchangeRate;
    }

    void SignOnStartGameEvent()
    {
        GameManager.OnGameStart += GameStarted;
    }

    void OnDestroy()
    {
        GameManager.OnGameStart -= GameStarted;
    }

    void GameStarted()
    {
        Reset();
    }

    void Reset()
    {
        scoresToMoneyExchangeRate = defExchangeRate;
    }

    /// <summary>
    /// With the default rate of 30, 95 points give 3 money. After doubling, the rate is 15 and 95
    /// points give 6.
    /// </summary>
    public int ConvertScoresToMoney(int scores)
    {
        return scores / scoresToMoneyExchangeRate;
    }

    public void SetDoubleMultiplicator()
    {
        scoresToMoneyExchangeRate = defExchangeRate / 2;
    }
}

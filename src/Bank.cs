/*
 * Keeps two persisted balances, simple and pro money, in static properties that Awake loads from
 * PlayerPrefs and every change writes back. Session money is not stored; it is recomputed from the
 * session scores on each read, and SaveSessionMoney adds its current value to the simple balance.
 * SpendMoney deducts only when the balance covers the amount, and it reports whether it did.
 */
using UnityEngine;

public class Bank : MonoBehaviour
{
    public static Bank instance;

    public static int simpleMoney { get; private set; }
    public static int proMoney { get; private set; }

    public int sessionMoney
    {
        get
        {
            return ScoresToMoneyConverter.instance.ConvertScoresToMoney(SessionScores.totalScores);
        }
    }

    private const string PREF_KEY_SIMPLE_MONEY = "SIMPLE_MONEY";
    private const string PREF_KEY_PRO_MONEY = "PRO_MONEY";

    private void Awake()
    {
        CreateSingleton();
        Load();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private static void Load()
    {
        // Keys that were never saved read as 0.
        simpleMoney = PlayerPrefs.GetInt(PREF_KEY_SIMPLE_MONEY);
        proMoney = PlayerPrefs.GetInt(PREF_KEY_PRO_MONEY);
    }

    private static void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_SIMPLE_MONEY, simpleMoney);
        PlayerPrefs.SetInt(PREF_KEY_PRO_MONEY, proMoney);
    }

    public void SaveSessionMoney()
    {
        AddSimpleMoney(sessionMoney);
    }

    public static void AddSimpleMoney(int count)
    {
        simpleMoney += count;
        Save();
    }

    public static void AddProMoney(int count)
    {
        proMoney += count;
        Save();
    }

    public static bool SpendMoney(PaymentType paymentType, int count)
    {
        if (!HasEnoughMoney(paymentType, count))
            return false;

        // Only SimpleMoney can reach the else branch, because HasEnoughMoney fails every other
        // non-pro type.
        if (paymentType == PaymentType.ProMoney)
            proMoney -= count;
        else
            simpleMoney -= count;

        Save();
        return true;
    }

    private static bool HasEnoughMoney(PaymentType paymentType, int count)
    {
        switch (paymentType)
        {
            case PaymentType.SimpleMoney:
                return simpleMoney >= count;
            case PaymentType.ProMoney:
                return proMoney >= count;
        }
        // RealMoney lands here, so SpendMoney(RealMoney, 5) returns false and changes nothing.
        return false;
    }
}

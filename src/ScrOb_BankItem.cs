/*
 * Shop item that sells moneyCount of simple money. Its ApplyPurchase adds the money to Bank and
 * skips the base version, so isPurchased is neither set nor saved.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BankItem", menuName = "ScrObjects/BankItem")]
public class ScrOb_BankItem : ScrOb_ShopItem
{
    [Space(6)]
    public int moneyCount;

    public bool isRealPayment
    {
        get
        {
            return paymentType == PaymentType.RealMoney;
        }
    }

    public string GetCountString()
    {
        return moneyCount.ToString();
    }

    protected override void ApplyPurchase()
    {
        Bank.AddSimpleMoney(moneyCount);
    }
}

/*
 * Fills a bank entry's title, description and price text from the given bank product.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankItemProductInfo : MonoBehaviour
{
    [SerializeField]
    public Text titleField;
    [SerializeField]
    public Text descriptionField;

    [SerializeField, Space(6)]
    public GameObject priceIcon;
    [SerializeField]
    public Text priceField;

    public void Setup(ScrOb_BankItem bankItem)
    {        
        SetTextInfo(bankItem);
        SetPriceInfo(bankItem);
    }
    
    private void SetTextInfo(ScrOb_BankItem bankItem)
    {
        titleField.text = bankItem.GetTitle();
        descriptionField.text = bankItem.GetDescription();
    }

    private void SetPriceInfo(ScrOb_BankItem bankItem)
    {
        // The price icon is shown only for products not paid with real money, and the price text
        // is set from GetPrice either way.
        bool activeIcon = (bankItem.isRealPayment == false);

        priceIcon.SetActive(activeIcon);
        priceField.text = bankItem.GetPrice();
    }    
}

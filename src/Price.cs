/*
 * Shows an unbought shop item's price text with the coin sprite for its payment type, and hides
 * the whole object once the item is bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class Price : MonoBehaviour
{
    public Image priceIcon;
    public Text priceValue;

    [Space(6)]
    public Sprite simpleCoin;
    public Sprite proCoin;

    public void Initialize(ScrOb_ShopItem product)
    {
        // Bought items are hidden and skip the price and icon update below.
        SetActive(!product.isPurchased);
        if (product.isPurchased == false)
        {
            SetPrice(product.GetPrice());
            // Any other payment type leaves the icon's previous sprite in place.
            switch (product.paymentType)
            {
                case PaymentType.ProMoney:
                    priceIcon.sprite = proCoin;
                    break;

                case PaymentType.SimpleMoney:
                    priceIcon.sprite= simpleCoin;
                    break;
            }
        }
    }
    private void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    private void SetPrice(string price)
    {
        priceValue.text= price;
    }
}

/*
 * One bank entry. Setup stores the product and passes it to the base and info views. A buy click
 * starts the product's purchase, and the result plays either the success or the fail animation.
 */
using UnityEngine;

public class BankItem : MonoBehaviour
{
    [SerializeField]
    public BankItemProductBase bankProductBase;
    [SerializeField]
    public BankItemProductInfo bankProductInfo;
    [SerializeField]
    public BankItemAnimator bankItemAnimator;

    private ScrOb_BankItem bankProduct;

    public void Setup(ScrOb_BankItem _product)
    {
        bankProduct = _product;
        bankProductBase.Setup(bankProduct);
        bankProductInfo.Setup(bankProduct);
    }    

    public void OnBuyBtnClick()
    {
        BuyProduct();
    }

    private void BuyProduct()
    {
        // The handler is attached before Purchase is called, so a result raised during that call
        // is still received. It detaches itself on the first result, so each click listens for one
        // outcome.
        SignOnPurchaseEvent();
        bankProduct.Purchase();
    }

    private void SignOnPurchaseEvent()
    {
        bankProduct.OnItemPurchased += BankProduct_OnItemPurchased;
    }

    private void BankProduct_OnItemPurchased(ScrOb_ShopItem shopItem, bool purchasingSucceed)
    {
        UnsignOnPurchaseEvent();

        if (purchasingSucceed)
        {
            bankItemAnimator.PlayPurchaseSucceed();
        }
        else
        {
            bankItemAnimator.PlayPurchaseFail();
        }
    }

    private void UnsignOnPurchaseEvent()
    {
        bankProduct.OnItemPurchased -= BankProduct_OnItemPurchased;
    }
}

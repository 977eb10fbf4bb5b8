/*
 * UI tile for one shop item. Setup fills in the title and price and highlights an item that is
 * owned and selected. A click plays the sound, then selects an owned item or starts buying one.
 * Buying subscribes the tile to the item's OnItemPurchased; the handler unsubscribes, and on
 * success it passes the price and payment type to RateMeScreenLoaderInfo and rebuilds the shop
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    [SerializeField]
    public Text titleField;
    [SerializeField]
    public Price price;
    [SerializeField]
    public Highlighter highlighter;

    private ScrOb_ShopItem shopProduct;

    public void Setup(ScrOb_ShopItem _product)
    {
        shopProduct = _product;

        titleField.text = shopProduct.GetTitle();
        price.Initialize(shopProduct);
        HighlightIfSelected();
    }

    private void HighlightIfSelected()
    {
        if (shopProduct.isPurchased && shopProduct.IsSelected())
        {
            highlighter.StartHighlight();
        }
    }

    public void OnItemBtnClick()
    {
        SFX.instance.PlayClickSFX();

        if (shopProduct.isPurchased)
            SelectProduct();
        else
            BuyProduct();
    }

    private void SelectProduct()
    {
        shopProduct.Select();
        ShopScreen.instance.UpdateInfo();
    }

    private void BuyProduct()
    {
        SignOnPurchaseEvent();
        shopProduct.Purchase();
    }

    private void SignOnPurchaseEvent()
    {
        // The tile must subscribe before Purchase, because coin purchases raise the event inside
        // that call.
        shopProduct.OnItemPurchased += ShopProduct_OnItemPurchased;
    }

    private void ShopProduct_OnItemPurchased(ScrOb_ShopItem shopItem, bool purchasingSucceed)
    {
        UnsignOnPurchaseEvent();

        if (purchasingSucceed)
        {
            RateMeScreenLoaderInfo.SetNeedByPurchasingSkin(shopItem.price, shopItem.paymentType);
            // UpdateInfo rebuilds every tile, this one included.
            ShopScreen.instance.UpdateInfo();
        }
    }

    private void UnsignOnPurchaseEvent()
    {
        shopProduct.OnItemPurchased -= ShopProduct_OnItemPurchased;
    }
}

/*
 * Base asset for shop items. Purchase spends coins through Bank at once, or for RealMoney
 * subscribes to Purchaser's completion event and asks it to buy inAppCode. Both paths end in
 * CompletePurchase, which on success applies the purchase and always raises OnItemPurchased with
 * the outcome; by default, applying marks the item owned and saves it under PURCHASED_ plus the
 * asset name. Load restores ownership, and subclasses decide selection and default ownership.
 */
using UnityEngine;

public class ScrOb_ShopItem : ScriptableObject
{
    public string titleID;
    public string descriptionID;
    public Sprite icon;

    [Space(6)]
    public PaymentType paymentType;
    public int price;
    public string inAppCode;

    [Space(6)]
    public bool isPurchased;

    public delegate void ItemPurchased(ScrOb_ShopItem shopItem, bool purchasingSucceed);
    public event ItemPurchased OnItemPurchased;

    private const string PREF_KEY_PURCHASED = "PURCHASED_";

    public string GetTitle()
    {
        return LocalizationDictionary.GetWords(titleID);
    }

    public string GetDescription()
    {
        return LocalizationDictionary.GetWords(descriptionID);
    }

    public string GetPrice()
    {
        // Real-money prices come from the store as text for inAppCode; other items show the stored
        // price.
        if (paymentType == PaymentType.RealMoney)
            return Purchaser.instance.GetProductPrice(inAppCode);

        return price.ToString();
    }

    public void Purchase()
    {
        if (paymentType == PaymentType.RealMoney)
            PurchaseForRealMoney();
        else
            PurchaseForCoins();
    }

    private void PurchaseForCoins()
    {
        bool purchasingSucceed = Bank.SpendMoney(paymentType, price);
        CompletePurchase(purchasingSucceed);
    }

    private void PurchaseForRealMoney()
    {
        SignOnPurchaserEvent();
        Purchaser.instance.Purchase(inAppCode);
    }

    private void SignOnPurchaserEvent()
    {
        // Removing the handler first keeps a single subscription even when Purchase runs twice
        // before completion.
        UnsignOnPurchaserEvent();
        Purchaser.instance.OnPurchaseComplete += Purchaser_OnPurchaseComplete;
    }

    private void UnsignOnPurchaserEvent()
    {
        Purchaser.instance.OnPurchaseComplete -= Purchaser_OnPurchaseComplete;
    }

    private void Purchaser_OnPurchaseComplete(string purchasedCode, bool success)
    {
        // The event fires for every product; other codes are ignored, and this handler stays
        // subscribed.
        if (purchasedCode != inAppCode)
            return;

        UnsignOnPurchaserEvent();
        CompletePurchase(success);
    }

    private void CompletePurchase(bool purchasingSucceed)
    {
        if (purchasingSucceed)
        {
            ApplyPurchase();
        }

        NotifyAboutPurchase(purchasingSucceed);
    }

    protected virtual void ApplyPurchase()
    {
        isPurchased = true;
        Save();
    }

    private void NotifyAboutPurchase(bool purchasingSucceed)
    {
        if (OnItemPurchased != null)
        {
            OnItemPurchased(this, purchasingSucceed);
        }
    }

    public virtual void Select()
    {
    }

    public virtual bool IsSelected()
    {
        return false;
    }

    public void Load()
    {
        // Default-owned items count as purchased whatever was saved.
        isPurchased = IsOwnedByDefault() || Loader.LoadBool(GetPrefsKey(), false);
    }

    private void Save()
    {
        PlayerPrefs.SetInt(GetPrefsKey(), Converter.ConvertToInt(isPurchased));
    }

    protected virtual bool IsOwnedByDefault()
    {
        return false;
    }

    private string GetPrefsKey()
    {
        // The key uses the asset name, so renaming the asset loses its saved ownership.
        return PREF_KEY_PURCHASED + name;
    }
}

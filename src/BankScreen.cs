/*
 * Bank screen that rebuilds its list of product entries each time it is shown or UpdateInfo is
 * called. Old entries are destroyed, the shop's "Bank" items are fetched, and an entry is created
 * for each item that passes CanCreateItem.
 */
using UnityEngine;

public class BankScreen : UIScreen
{
    public static BankScreen instance;

    [SerializeField, Space(6)]
    public BankItem bankItemPref;
    [SerializeField]
    public Transform container;

    public override void Initialize()
    {
        base.Initialize();
        instance = this;
    }

    public override void ShowAnim()
    {
        SetupScreen();
        base.ShowAnim();
    }

    private void SetupScreen()
    {
        ClearContainer();
        ScrOb_ShopItem[] bankProducts =  ShopBase.instance.GetShopItems("Bank");

        // The foreach casts each item to ScrOb_BankItem, so any non-bank item in this category
        // would throw an InvalidCastException.
        foreach (ScrOb_BankItem product in bankProducts)
        {
            CreateAndSetupItem(product);
        }
    }

    private void ClearContainer()
    {
        foreach (Transform item in container)
        {
            Destroy(item.gameObject);
        }
    }

    private void CreateAndSetupItem(ScrOb_BankItem bankItem)
    {
        if (CanCreateItem(bankItem))
        {
            BankItem newItem = Instantiate(bankItemPref, container);
            newItem.Setup(bankItem);
        }
    }

    private bool CanCreateItem(ScrOb_BankItem item)
    {        
        // Real-money items stay hidden until the purchaser is initialized, and any item already
        // purchased is hidden.
        if(item.isRealPayment == true)
        {
            if(Purchaser.isInitialized == false)            
                return false;            
        }

        return item.isPurchased == false;
    }

    

    public void OnBackBtnClick()
    {
        HideAnim();
        SFX.instance.PlayClickSFX();
    }

    public void UpdateInfo()
    {
        SetupScreen();
    }
}

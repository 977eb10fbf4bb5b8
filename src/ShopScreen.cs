/*
 * Rebuilds the shop list each time it is shown: it clears the container and instantiates one tile
 * per skin and board, so bank items are not listed. UpdateInfo rebuilds the list the same way
 * after a purchase or selection.
 */
using UnityEngine;

public class ShopScreen : UIScreen
{
    public static ShopScreen instance;

    [SerializeField, Space(6)]
    public ShopItem shopItemPref;
    [SerializeField]
    public Transform container;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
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
        CreateItems(ShopBase.instance.GetShopItems("Skins"));
        CreateItems(ShopBase.instance.GetShopItems("Boards"));
    }

    private void ClearContainer()
    {
        foreach (Transform item in container)
        {
            // Destroy takes effect at the end of the frame, so old tiles remain children while the
            // new ones are added.
            Destroy(item.gameObject);
        }
    }

    private void CreateItems(ScrOb_ShopItem[] shopItems)
    {
        foreach (ScrOb_ShopItem shopItem in shopItems)
        {
            ShopItem newItem = Instantiate(shopItemPref, container);
            newItem.Setup(shopItem);
        }
    }

    public void UpdateInfo()
    {
        SetupScreen();
    }

    public void OnBackBtnClick()
    {
        HideAnim();
        // Going back also reopens the main menu.
        MainMenuScreen.instance.ShowAnim();
        SFX.instance.PlayClickSFX();
    }
}

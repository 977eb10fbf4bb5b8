/*
 * Holds the shop catalogue of skin, board and bank item assets. Awake loads saved ownership for
 * skins and boards but not for bank items. Start then passes Purchaser the store codes of every
 * real-money item: bank item codes as the first argument, and skin and board codes together as the
 * second. Screens fetch the arrays by category name, and board prefabs are looked up by skin type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBase : MonoBehaviour
{
    public static ShopBase instance;

    public ScrOb_ShopItemSkin[] skins;
    public ScrOb_ShopItemBoard[] boards;
    public ScrOb_BankItem[] bankItems;

    private const string CATEGORY_SKINS = "Skins";
    private const string CATEGORY_BOARDS = "Boards";
    private const string CATEGORY_BANK = "Bank";

    private void Awake()
    {
        CreateSingleton();
        LoadItems();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void LoadItems()
    {
        LoadItems(skins);
        LoadItems(boards);
    }

    private void LoadItems(ScrOb_ShopItem[] items)
    {
        foreach (ScrOb_ShopItem item in items)
        {
            item.Load();
        }
    }

    private void Start()
    {
        InitializePurchaser();
    }

    private void InitializePurchaser()
    {
        List<string> nonConsumableCodes = GetRealMoneyCodes(skins);
        nonConsumableCodes.AddRange(GetRealMoneyCodes(boards));

        Purchaser.instance.Initialize(GetRealMoneyCodes(bankItems).ToArray(), nonConsumableCodes.ToArray());
    }

    private List<string> GetRealMoneyCodes(ScrOb_ShopItem[] items)
    {
        List<string> codes = new List<string>();

        foreach (ScrOb_ShopItem item in items)
        {
            // Coin-priced items have no store code to register.
            if (item.paymentType == PaymentType.RealMoney)
                codes.Add(item.inAppCode);
        }

        return codes;
    }

    public ScrOb_ShopItem[] GetShopItems(string category)
    {
        switch (category)
        {
            // Category names must match exactly; ShopScreen passes the "Skins" and "Boards"
            // literals.
            case CATEGORY_SKINS:
                return skins;
            case CATEGORY_BOARDS:
                return boards;
            case CATEGORY_BANK:
                return bankItems;
        }

        // An unknown category is logged and gives an empty array, so callers loop over nothing.
        Debug.LogError("Unknown shop category: " + category);
        return new ScrOb_ShopItem[0];
    }

    public GameObject GetBoardSkinOfType(BoardSkinType type)
    {
        // The first board with the type wins; when none matches, the error is logged and null is
        // returned.
        foreach (ScrOb_ShopItemBoard board in boards)
        {
            if (board.boardSkinType == type)
                return board.boardPref;
        }

        Debug.LogError("Can not find board of type: " + type);
        return null;
    }
}

using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemBoard", menuName = "ScrObjects/ShopItemBoard")]
public class ScrOb_ShopItemBoard : ScrOb_ShopItem
{
    [Space(6)]
    public BoardSkinType boardSkinType;
    public GameObject boardPref;

    private const string PREF_KEY_BOARD_PURCHASED = "BOARD_PURCHASED_";

    public override void Select()
    {
        BoardSkinController.instance.SetSkin(boardSkinType);
    }

    public override bool IsSelected()
    {
        return BoardSkinController.currentSkin == boardSkinType;
    }

    protected override bool IsOwnedByDefault()
    {
        return boardSkinType == BoardSkinType.Default;
    }

    protected override string GetPrefsKey()
    {
        return PREF_KEY_BOARD_PURCHASED + boardSkinType;
    }
}

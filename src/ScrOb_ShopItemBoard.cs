/*
 * Board skin shop item. Selecting it sets the BoardSkinController skin, it counts as selected
 * while that is the current skin, and the Default board is owned without buying.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemBoard", menuName = "ScrObjects/ShopItemBoard")]
public class ScrOb_ShopItemBoard : ScrOb_ShopItem
{
    [Space(6)]
    public BoardSkinType boardSkinType;
    public GameObject boardPref;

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
}

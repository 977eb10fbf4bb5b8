/*
 * Skin shop item. Selecting it passes skinType to SkinController, which also answers whether it is
 * selected, and the Default skin is owned without buying.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemSkin", menuName = "ScrObjects/ShopItemSkin")]
public class ScrOb_ShopItemSkin : ScrOb_ShopItem
{
    [Space(6)]
    public SkinType skinType;
    public GameObject skinPref;

    public override void Select()
    {
        SkinController.instance.SetSkin(skinType);
    }

    public override bool IsSelected()
    {
        return SkinController.instance.ItIsSelectedSkin(skinType);
    }

    protected override bool IsOwnedByDefault()
    {
        return skinType == SkinType.Default;
    }
}

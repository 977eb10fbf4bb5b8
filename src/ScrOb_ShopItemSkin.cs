using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemSkin", menuName = "ScrObjects/ShopItemSkin")]
public class ScrOb_ShopItemSkin : ScrOb_ShopItem
{
    [Space(6)]
    public SkinType skinType;
    public GameObject skinPref;

    private const string PREF_KEY_SKIN_PURCHASED = "SKIN_PURCHASED_";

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

    protected override string GetPrefsKey()
    {
        return PREF_KEY_SKIN_PURCHASED + skinType;
    }
}

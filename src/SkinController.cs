/*
 * Keeps one skin instance under skinContainer: Start reads the saved SkinType from PlayerPrefs,
 * and SetSkin destroys the current skin, instantiates the matching prefab from the shop's Skins
 * items, hands its Animator and shout clip to SwingBalancing, and saves the type again.
 */
using System;
using UnityEngine;

public class SkinController : MonoBehaviour
{
    public SwingBalancing swingController;
    public Transform skinContainer;

	public static SkinController instance = null;

	public Transform skinTransform { get{ return currentSkin == null? null: instance.currentSkin.transform; } }

	public SkinType currentSkinType { get; private set; }
    public CharacterSkin currentSkin { get; private set; }

	const string PREFS_KEY_SKIN = "SKIN";

	void Awake()
	{
		CreateSingleton();
	}

	void CreateSingleton()
	{
		instance = this;
	}

	void Start()
	{
		Load();
		SetSkin(currentSkinType);
	}

	void Load()
	{
		// On first run the default enum value is written so the GetInt below always finds a key.
		if(!PlayerPrefs.HasKey(PREFS_KEY_SKIN))
        {
            PlayerPrefs.SetInt(PREFS_KEY_SKIN, (int)currentSkinType);
        }
        currentSkinType = (SkinType)PlayerPrefs.GetInt(PREFS_KEY_SKIN);
	}

	public void SetSkin(SkinType skinType)
	{
		currentSkinType = skinType;
		ApplySkin();
	}

	void ApplySkin()
	{
        DestroyOldSkin();
        CreateNewSkin();
        Save();
	}

    void DestroyOldSkin()
    {
        if(currentSkin != null)
        {
            // Destroy is deferred to the end of the frame, so the old and new skins briefly
            // coexist.
            Destroy(currentSkin.gameObject);
        }
    }

    void CreateNewSkin()
    {
        CharacterSkin skin = GetSkinPref();
        currentSkin = Instantiate(skin, skinContainer);
        ResetSkinTransform(currentSkin.transform);
        SetSwingControllerSkinAnimator();
        SetShoutSFX();
    }

    CharacterSkin GetSkinPref()
    {
        ScrOb_ShopItem[] items = ShopBase.instance.GetShopItems("Skins");

        // The foreach casts each Skins item to ScrOb_ShopItemSkin, so every item in that list must
        // be of that type or the loop throws.
        foreach(ScrOb_ShopItemSkin item in items)
        {
            if(item.skinType == currentSkinType){
                return item.skinPref.GetComponent<CharacterSkin>();
            }
        }

        return null;
    }

    /// <summary>
    /// Zeroes the local rotation and position, placing the skin at skinContainer's origin.
    /// </summary>
    void ResetSkinTransform(Transform skinTransform)
    {
        skinTransform.localEulerAngles = Vector3.zero;
        skinTransform.localPosition = Vector3.zero;
    }

    void SetSwingControllerSkinAnimator()
    {
        Animator anim = currentSkin.GetComponentInChildren<Animator>();
        swingController.SetSkinAnim(anim);
    }
    
    void SetShoutSFX()
    {
        swingController.SetSkinShoutSFX(currentSkin.shoutSFX);
    }

    void Save()
    {
        PlayerPrefs.SetInt(PREFS_KEY_SKIN, (int)currentSkinType);
    }

    public bool ItIsSelectedSkin(SkinType type){
        return type.Equals(currentSkinType);
    }
}

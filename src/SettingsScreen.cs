/*
 * Handles settings buttons: a language button's header string is mapped to a SystemLanguage and
 * set on the localization dictionary, back hides the screen, and both play the click sound.
 */
using UnityEngine;

public class SettingsScreen : UIScreen
{
    public static SettingsScreen instance;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void OnLanguageBtnClick(string header)
    {
        SystemLanguage language = LocalizationProperties.GetLanguageByHeader(header);
        LocalizationDictionary.SetLanguage(language);

        SFX.instance.PlayClickSFX();
    }

    public void OnBackBtnClick()
    {
        HideAnim();
        SFX.instance.PlayClickSFX();
    }
}

/*
 * Consent screen with a static agreementReceived flag, which is loaded in Awake and set by the OK
 * button. The OK button also saves the flag and hides the screen, and ShowAnim does nothing once
 * the flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRScreen : UIScreen
{
    public static GDPRScreen instance;

    public string agreementURL;

    public static bool agreementReceived
    {
        get;
        private set;
    }

    private const string PREF_KEY_AGREEMENT = "GDPR_AGREEMENT";

    private void Awake()
    {
        CreateSingleton();
        Load();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Load()
    {
        agreementReceived = Loader.LoadBool(PREF_KEY_AGREEMENT, false);
    }

    public override void ShowAnim()
    {
        if (agreementReceived == false)
        {
            base.ShowAnim();
        }
    }

    public void OnOkBtnClick()
    {
        Save();
        HideAnim();
    }

    private void Save()
    {
        agreementReceived = true;
        PlayerPrefs.SetInt(PREF_KEY_AGREEMENT, 1);
    }

    public void OnLinkBtnClick()
    {
        Application.OpenURL(agreementURL);
    }

    /// <summary>
    /// Inspector context-menu command that deletes the stored key. The static flag keeps its value
    /// until Load runs again.
    /// </summary>
    [ContextMenu("Clean GDPR info")]
    private void ResetGDPRAgreement()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_AGREEMENT);
        Debug.Log("GDPR Agreement resetted");
    }
}

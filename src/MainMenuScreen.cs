/*
 * Main menu whose play, shop, settings and bank buttons act only after GDPR consent and otherwise
 * open the consent screen. Showing the menu hides the base objects and, from the second showing
 * on, asks the rate screen to show.
 */
using UnityEngine;

public class MainMenuScreen : UIScreen
{
    public static MainMenuScreen instance;
    private bool notFirstPlay;

    public override void Initialize()
    {
        instance = this;
    }

    public void OnPlayBtnClick()
    {
        if (GDPRAgreementReceived())
        {
            HideAnim();
            SFX.instance.PlayClickSFX();

            GameScreen.instance.ShowAnim();
            BaseObjects.instance.Show();
            GameManager.instance.PrepareForStart();
        }
    }

    public void OnShopBtnClick()
    {
        if (GDPRAgreementReceived())
        {
            HideAnim();

            SFX.instance.PlayClickSFX();
            BaseObjects.instance.ShowOnlyPlatform();
            ShopScreen.instance.ShowAnim();
        }
    }

    public void OnSettingsBtnClick()
    {
        if (GDPRAgreementReceived())
        {
            SFX.instance.PlayClickSFX();
            SettingsScreen.instance.ShowAnim();
        }
    }

    public override void ShowAnim()
    {
        base.ShowAnim();
        BaseObjects.instance.Hide();

        TryToShowRateMe();
    }

    private void TryToShowRateMe()
    {
        // The first ShowAnim only sets the flag, so the rate screen is not requested on the first
        // showing. The rate screen's own ShowAnim still decides whether it actually appears.
        if (notFirstPlay)
        {
            RateMeScreen.instance.ShowAnim();
        }

        notFirstPlay = true;
    }

    public void OnBankBtnClick()
    {
        if (GDPRAgreementReceived())
        {
            SFX.instance.PlayClickSFX();
            BankScreen.instance.ShowAnim();
        }
    }

    /// <summary>
    /// When consent is missing, this also shows the GDPR screen as a side effect before returning
    /// false.
    /// </summary>
    public bool GDPRAgreementReceived()
    {
        if (GDPRScreen.agreementReceived == false)
        {
            GDPRScreen.instance.ShowAnim();
            return false;
        }

        return true;
    }
}

/*
 * In-game screen. It forwards each swing angle update to the balance scale and pauses the game
 * from its pause button. It also runs a two-second resume countdown that unpauses the game, raises
 * OnCountdownOver and re-enables the pause button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : UIScreen
{
    public static GameScreen instance;

    public delegate void CountdownEvent();
    public event CountdownEvent OnCountdownOver;    

    [SerializeField]
    public BalanceScale balanceScale;
    [SerializeField]
    public Text countdownText;

    [SerializeField]
    public Button pauseBtn;

    public override void Initialize()
    {
        base.Initialize();        
        CreateSingleton();
        SignOnSwingBalancingEvent();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void SignOnSwingBalancingEvent()
    {
        // The event is static, so it is detached in OnDestroy; otherwise it would keep calling
        // this screen after the screen is destroyed.
        SwingBalancing.OnUpdateSwingAngle += UpdateScale;
    }

    public void UpdateScale(float valueNormalized)
    {
        balanceScale.UpdateValueNormalized(valueNormalized);
    }

    private void OnDestroy()
    {        
        UnsignOnSwingBalancingEvent();
    }

    private void UnsignOnSwingBalancingEvent()
    {
        SwingBalancing.OnUpdateSwingAngle -= UpdateScale;
    }

    public void OnPauseBtnClick()
    {
        HideAnim();
        GameManager.Pause();

        PauseScreen.instance.ShowAnim();
        SFX.instance.PlayClickSFX();
        GameManager.instance.NotifyAboutPaused();
    }

    public override void HideAnim()
    {
        base.HideAnim();
        SetActivePauseBtn(false);
    }

    public void Countdown()
    {
        // Stopping by name first makes a repeated Countdown restart the count instead of running
        // two counts at once. This works only because the coroutine is also started by name.
        StopCoroutine("CountdownAsync");
        StartCoroutine("CountdownAsync");
    }

    private IEnumerator CountdownAsync()
    {
        SetActivePauseBtn(false);

        countdownText.text = "2";
        // Realtime waits ignore the time scale, so the count still advances while the game is
        // paused.
        yield return new WaitForSecondsRealtime(1f);

        countdownText.text = "1";
        yield return new WaitForSecondsRealtime(1f);

        countdownText.text = string.Empty;
        GameManager.Unpause();
        NotifyAboutOveringCountdown();
        SetActivePauseBtn(true);
    }

    private void NotifyAboutOveringCountdown()
    {
        if (OnCountdownOver != null)
        {
            OnCountdownOver.Invoke();
        }
    }

    private void SetActivePauseBtn(bool isActive)
    {
        pauseBtn.interactable = isActive;
    }
}

/*
 * Shows Unity Ads rewarded videos and grants a reward for finished ones. Awake stores this object
 * as the static instance and initializes the ad service with gameId, in test mode for
 * ADS_TestMode, unless workMode is WithoutADS or the service is already initialized.
 * ShowUnskippedVideo grants the reward at once in WithoutADS mode. Otherwise it shows the rewarded
 * placement, and the result callback grants the reward only for a finished video. Rewards act on
 * other singletons: the money converter and game-over screen, or the game manager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADS : MonoBehaviour
{
    public static ADS instance;

    [SerializeField]
    public ADSWorkMode workMode;
    [SerializeField]
    public string gameId;
    [SerializeField]
    public string rewardedPlacementId = "rewardedVideo";

    [Space(10)]
    public bool isDebug = false;

    private void Awake()
    {
        CreateSingleton();
        InitializeAdvertisement();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void InitializeAdvertisement()
    {
        if (workMode == ADSWorkMode.WithoutADS || Advertisement.isInitialized)
            return;

        Advertisement.Initialize(gameId, IsTestMode());
    }

    private bool IsTestMode()
    {
        return workMode == ADSWorkMode.ADS_TestMode;
    }

    public void ShowUnskippedVideo(ADSResult result)
    {
        if (workMode == ADSWorkMode.WithoutADS)
        {
            ApplyResult(result);
            return;
        }

        ShowRewardedVideo(result);
    }

    private void ShowRewardedVideo(ADSResult result)
    {
        ShowOptions options = new ShowOptions();
        // The lambda carries the requested reward into the callback, because the ad result alone
        // does not say which reward to grant.
        options.resultCallback = showResult => HandleShowResult(showResult, result);

        Advertisement.Show(rewardedPlacementId, options);
    }

    private void HandleShowResult(ShowResult showResult, ADSResult result)
    {
        Log("Video result: " + showResult + ", reward: " + result);

        // Skipped and Failed results are logged but grant nothing.
        if (showResult == ShowResult.Finished)
        {
            ApplyResult(result);
        }
    }

    private void ApplyResult(ADSResult result)
    {
        switch (result)
        {
            case ADSResult.DoubleMoneyReward:
                DoubleMoneyReward();
                break;
            case ADSResult.StartSession:
                StartSession();
                break;
        }
    }

    private void DoubleMoneyReward()
    {
        ScoresToMoneyConverter.instance.SetDoubleMultiplicator();
        GameOverScreen.instance.SetupCoinsValue();
    }

    private void StartSession()
    {
        GameManager.instance.StartWithCooldown();
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
}

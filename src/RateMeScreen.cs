/*
 * Rate prompt that shows only while no review is recorded and DidNotShowLongTime holds. Never and
 * Review store the review flag for good, and Later records the current time so the prompt waits
 * again.
 */
using UnityEngine;

public class RateMeScreen : UIScreen
{
    public static RateMeScreen instance;
    private RateMeScreenLoaderInfo loaderInfo;

    public string url = "https://reviews.example/game";

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public override void Initialize()
    {
        SetupInfo();
    }

    private void SetupInfo()
    {
        // Loading through this instance fills the static reviewWasDone flag that ShowAnim reads,
        // so Initialize must run before the first ShowAnim.
        loaderInfo = new RateMeScreenLoaderInfo();
        loaderInfo.Initialize();       
    }

    public override void ShowAnim()
    {
        if(RateMeScreenLoaderInfo.reviewWasDone == false && RateMeScreenLoaderInfo.didNotShowLongTime)
        {
            base.ShowAnim();
        }
    }

    public void OnNeverBtnClick()
    {
        loaderInfo.RememberThatReviewWasDone();
        HideAnim();
    }

    public void OnLaterBtnClick()
    {
        loaderInfo.Reset();
        HideAnim();
    }

    public void OnReviewBtnClick()
    {
        Application.OpenURL(url);
        loaderInfo.RememberThatReviewWasDone();
        HideAnim();
    }

    public override void HideAnim()
    {
        base.HideAnim();
    }

    [ContextMenu("Reset REVIEW info")]
    private void ResetInfo()
    {
        // Deletes only the stored review key; the static flag in memory keeps its value until the
        // next load.
        RateMeScreenLoaderInfo info = new RateMeScreenLoaderInfo();
        info.ResetReviewKey();
    }
}

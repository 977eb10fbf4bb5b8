/*
 * Pause screen that fills two quest rows from QuestManager before each showing. Continue returns
 * to the game screen and starts its countdown, which unpauses the game later. Menu unpauses at
 * once, stops the controllers and the swing, and opens the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : UIScreen
{
    public static PauseScreen instance;

    [SerializeField]
    public QuestVisualData questField1;
    [SerializeField]
    public QuestVisualData questField2;

    [System.Serializable]
    public struct QuestVisualData
    {
        public Text title;
        public Text value;

        public void SetText(Quest currentQuest)
        {
            title.text = currentQuest.GetTitle();
            value.text = currentQuest.GetValueString();
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        instance = this;
    }

    public override void ShowAnim()
    {
        // Filled before base.ShowAnim, so the screen never appears with the previous quest text.
        InitializeTextFields();

        base.ShowAnim();
    }

    private void InitializeTextFields()
    {
        Quest quest1 = QuestManager.instance.GetFirstQuestData();        
        questField1.SetText(quest1);

        Quest quest2 = QuestManager.instance.GetSecondQuestData();        
        questField2.SetText(quest2);
    }

    public void OnContinueBtnClick()
    {
        HideAnim();
        GameScreen.instance.ShowAnim();
        // The game is still paused at this point, and GameScreen's countdown calls Unpause after
        // two seconds.
        GameScreen.instance.Countdown();

        SFX.instance.PlayClickSFX();
        GameManager.instance.NotifyAboutUnpaused();
    }

    public void OnMenuBtnClick()
    {
        HideAnim();

        GameManager.Unpause();
        GameManager.instance.StopControllers();

        SwingBalancing.instance.StopSwinging();
        SwingBalancing.instance.ResetSwingBalancing();

        MainMenuScreen.instance.ShowAnim();

        SFX.instance.PlayClickSFX();
        SFX.instance.PlayExitToMenuSFX();
    }    
}

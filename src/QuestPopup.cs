/*
 * Fills a popup with the finished quest's title, its reward and the next quest's title. A reward
 * of 50 reads "+50" followed directly by the word for ID_EXP, with no space added.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestPopup : MonoBehaviour
{
    public Text oldQuestTextField;
    public Text scoreRewardField;
    public Text newQuestTextField;

    public void Setup(Quest oldQuest, Quest newQuest)
    {
        oldQuestTextField.text = oldQuest.GetTitle();
        scoreRewardField.text = "+" + oldQuest.scoreReward + LocalizationDictionary.GetWords("ID_EXP");
        newQuestTextField.text = newQuest.GetTitle();
    }

    private void Destroy()
    {
        Destroy(this.gameObject);
    }
}

/*
 * Keeps two active quests chosen from the quests array and stores each one in PlayerPrefs as
 * QuestSaveData JSON. On Start it creates a random pair on the first run, then always loads both
 * from storage. The live quests are therefore the shared assets found by their saved type, with
 * progress copied in. Gameplay reports events through RegisterQuest. A matching quest advances
 * and, once complete, pays its reward to SessionScores, is replaced by a new random quest and
 * shows a popup. At each game start, session quests lose their progress and the pair is saved
 * again.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    public static QuestManager instance = null;
    public Quest[] quests;

    Quest currentQuest1, currentQuest2;

    const string PREF_KEY_QUEST_FIRST = "FIRST_QUEST";
    const string PREF_KEY_QUEST_SECOND = "SECOND_QUEST";

    void Awake()
    {
        CreateSingleton();
        SignOnRestartEvent();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void SignOnRestartEvent()
    {
        GameManager.OnGameStart += ResetQuests;
    }

    void OnDestroy()
    {
        GameManager.OnGameStart -= ResetQuests;
    }

    void ResetQuests()
    {
        currentQuest1.Reset();
        currentQuest2.Reset();
        Save();
    }

    void Start()
    {
        InitializeIfNull();
        Load();
    }

    /// <summary>
    /// A first run is detected by the first quest's key alone. The second quest is drawn with the
    /// first quest's type excluded.
    /// </summary>
    void InitializeIfNull()
    {
        if (!PlayerPrefs.HasKey(PREF_KEY_QUEST_FIRST))
        {
            QuestType currentQuest1Type = GetFirstQuestTypeInitialize();
            currentQuest1 = InitializeQuest(currentQuest1, currentQuest1Type);

            QuestType currentQuest2Type = GetSecondQuestTypeInitialize();
            currentQuest2 = InitializeQuest(currentQuest2, currentQuest2Type);
            Save();
        }
    }

    QuestType GetFirstQuestTypeInitialize()
    {
        QuestType questType = QuestRandomizer.GetRandomQuestTypeExcept(QuestType.None);
        return questType;
    }

    QuestType GetSecondQuestTypeInitialize()
    {
        QuestType questType = QuestRandomizer.GetRandomQuestTypeExcept(currentQuest1.type);
        return questType;
    }

    Quest InitializeQuest(Quest quest, QuestType type)
    {
        quest = GetQuestFromListByType(type);
        quest.InitializeQuest();
        return quest;
    }

    /// <summary>
    /// When no asset has the type, logs an error and falls back to the first quest in the array.
    /// </summary>
    Quest GetQuestFromListByType(QuestType type)
    {
        foreach (Quest anyQuest in quests)
        {
            if (anyQuest.type == type)
            {
                return anyQuest;
            }
        }

        Debug.LogError("Can not find quest of type: " + type);

        return quests[0];
    }

    void Save()
    {
        SaveQuestInfo(currentQuest1, PREF_KEY_QUEST_FIRST);
        SaveQuestInfo(currentQuest2, PREF_KEY_QUEST_SECOND);
    }

    void SaveQuestInfo(Quest quest, string prefKey)
    {
        QuestSaveData questInfo = quest.GetInfo();
        string questInfoJson = JsonUtility.ToJson(questInfo);
        PlayerPrefs.SetString(prefKey, questInfoJson);
    }

    void Load()
    {
        currentQuest1 = LoadQuest(PREF_KEY_QUEST_FIRST);
        currentQuest2 = LoadQuest(PREF_KEY_QUEST_SECOND);

        LogLoadedQuests();
    }

    /// <summary>
    /// The returned quest is the asset itself, so its fields are overwritten with the saved target
    /// and progress.
    /// </summary>
    Quest LoadQuest(string prefsKey)
    {
        string json = PlayerPrefs.GetString(prefsKey);

        QuestSaveData questInfo = JsonUtility.FromJson(json, typeof(QuestSaveData)) as QuestSaveData;
        Quest quest = GetQuestFromListByType(questInfo.type);
        quest.SetInfo(questInfo);

        return quest;
    }

    void LogLoadedQuests()
    {
        Debug.Log(currentQuest1.ToString());
        Debug.Log(currentQuest2.ToString());
    }

    /// <summary>
    /// One event can advance both quests if both share its type.
    /// </summary>
    public void RegisterQuest(QuestType type)
    {
        TryToRegisterQuest(currentQuest1, type);
        TryToRegisterQuest(currentQuest2, type);
    }

    void TryToRegisterQuest(Quest quest, QuestType type)
    {
        if (quest.type == type)
        {
            quest.Register();
            Save();
            CheckCompleteness(quest);
        }
    }

    /// <summary>
    /// The reward is paid before the replacement. quest is the finished one and the returned value
    /// is its replacement; both go to the popup, and then the new pair is saved.
    /// </summary>
    void CheckCompleteness(Quest quest)
    {
        if (quest.isComplete == true)
        {
            SessionScores.instance.AddDoneObjectivesScores(quest.scoreReward);
            Quest completedQuest = RecreateQuest(quest);

            InterfaceManager.instance.ShowQuestPopup(quest, completedQuest);

            Save();
        }
    }

    /// <summary>
    /// The slot that held the finished quest is refilled with a type drawn with the other slot's
    /// type excluded. ref lets ReinitializeQuest replace the field itself.
    /// </summary>
    Quest RecreateQuest(Quest quest)
    {
        Quest recreatedQuest;

        if (IsFirstQuest(quest) == true)
        {
            recreatedQuest = ReinitializeQuest(ref currentQuest1, currentQuest2.type);
        }
        else
        {
            recreatedQuest = ReinitializeQuest(ref currentQuest2, currentQuest1.type);
        }
        return recreatedQuest;
    }

    /// <summary>
    /// Compares references, not types.
    /// </summary>
    bool IsFirstQuest(Quest quest)
    {
        return (quest == currentQuest1);
    }

    Quest ReinitializeQuest(ref Quest quest, QuestType exceptType)
    {
        QuestType newType = QuestRandomizer.GetRandomQuestTypeExcept(exceptType);
        quest = InitializeQuest(quest, newType);
        return quest;
    }

    public Quest GetFirstQuestData()
    {
        return currentQuest1;
    }

    public Quest GetSecondQuestData()
    {
        return currentQuest2;
    }

    [ContextMenu("Clear quest info")]
    void ClearSavedInfo()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_QUEST_FIRST);
        PlayerPrefs.DeleteKey(PREF_KEY_QUEST_SECOND);
    }
}

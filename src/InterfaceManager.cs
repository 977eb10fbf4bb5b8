/*
 * Builds the UI at start. Each screen prefab is instantiated under this object and its Initialize
 * is called in array order, then the screen at defaultScreenIndex is shown, so that index must be
 * within the array. Screens that set their singleton in Initialize can be reached only after
 * Start. A new quest popup is instantiated on every ShowQuestPopup call.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour
{
    public static InterfaceManager instance = null;

    [SerializeField]
    public UIScreen[] screens;

    [SerializeField, Space(6)]
    public int defaultScreenIndex;

    [SerializeField, Space(6)]
    public QuestPopup questPopupPref;

    private UIScreen[] currentScreens;
    private Transform screensParent;

    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        screensParent = transform;
    }

    private void Start()
    {
        CreateScreens();
        TurnOnDefaultScreen();
    }

    private void CreateScreens()
    {
        currentScreens = new UIScreen[screens.Length];

        for (int i = 0; i < screens.Length; i++)
        {
            currentScreens[i] = Instantiate(screens[i], screensParent);
            currentScreens[i].Initialize();
        }
    }

    private void TurnOnDefaultScreen()
    {
        currentScreens[defaultScreenIndex].ShowAnim();
    }

    public void ShowQuestPopup(Quest oldQuest, Quest newQuest)
    {
        QuestPopup questPopup = Instantiate(questPopupPref, transform);
        questPopup.Setup(oldQuest, newQuest);
    }
}

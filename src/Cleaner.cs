/*
 * Loads every persisted integer, score, quest and achievement asset from PlayerPrefs on Awake, and
 * can wipe them all. The assets are assigned in the inspector. HardReset resets each asset and
 * then deletes the listed extra preference keys. The first instance becomes the singleton, and any
 * later one removes this component.
 */
using UnityEngine;

public class Cleaner : MonoBehaviour
{
    public IntegerValue[] intValues;
    public IntScoresValue[] intScoresValues;
    public QuestData[] questDatas;

    public AchValue[] achValues;

    [Space(6)]
    [Header("Prefs to RESET")]
    public string[] prefKeys;

    public static Cleaner instance = null;

    private void Awake()
    {
        CreateSingleton();
        // Loading still runs on a duplicate, because Destroy takes effect only at the end of the
        // frame.
        LoadAll();
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    public void LoadAll()
    {
        for (int i = 0; i < intValues.Length; i++)
        {
            intValues[i].Load();
        }

        for (int i = 0; i < intScoresValues.Length; i++)
        {
            intScoresValues[i].Load();
        }

        for (int i = 0; i < questDatas.Length; i++)
        {
            questDatas[i].Load();
        }

        for (int i = 0; i < achValues.Length; i++)
        {
            achValues[i].Load();
        }
    }

    /// <summary>
    /// Can be run from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("Reset all keys")]
    public void HardReset()
    {
        for (int i = 0; i < intValues.Length; i++)
        {
            intValues[i].Reset();
        }

        for (int i = 0; i < intScoresValues.Length; i++)
        {
            intScoresValues[i].Reset(true);
        }

        for (int i = 0; i < questDatas.Length; i++)
        {
            questDatas[i].Reset();
        }

        for (int i = 0; i < achValues.Length; i++)
        {
            achValues[i].Reset(true);
        }

        for (int i = 0; i < prefKeys.Length; i++)
        {
            if (PlayerPrefs.HasKey(prefKeys[i]))
            {
                PlayerPrefs.DeleteKey(prefKeys[i]);
            }
        }
    }
}

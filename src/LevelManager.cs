/*
 * Turns accumulated experience points into a player level using a precomputed threshold table.
 * Awake builds the table from firstLevelScores and levelIncrementScores and loads the saved total
 * from PlayerPrefs. AddPlayerExperience adds to that total and saves it. The getters derive the
 * level, the points still needed and the progress within the current level from the total.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance = null;

    private const string PREF_KEY_PLAYER_LEVEL_SCORES = "PLAYER_LEVEL_SCORES";

    private int[] levels;
    public int levelIncrementScores = 300;
    public int firstLevelScores = 500;

    public int countOfLevels = 30;

    public static bool isInitialized { get { return (instance != null); } }

    public static int playerExperienceScores { get; private set; }

    void Awake()
    {
        CreateSingleton();
        Initialize();
        LoadPlayerExperience();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void Initialize()
    {
        CheckCountOfLevels();
        InitializeLevelScores();
    }

    void CheckCountOfLevels()
    {
        if (countOfLevels <= 2)
        {
            Debug.LogError("Count of levels can not be less than 2");
        }
    }

    /// <summary>
    /// Each threshold adds firstLevelScores plus (i - 1) * levelIncrementScores to the previous
    /// one, so with the defaults the table starts 0, 500, 1300, 2400.
    /// </summary>
    void InitializeLevelScores()
    {
        levels = new int[countOfLevels];

        levels[0] = 0;          // 0) 0
        levels[1] = firstLevelScores;   // 1) 500

        for (int i = 2; i < levels.Length; i++)
        {
            levels[i] = levels[Previous(i)] + firstLevelScores + Previous(i) * levelIncrementScores;
        }
    }

    int Previous(int numb)
    {
        return numb - 1;
    }

    void LoadPlayerExperience()
    {
        if (!PlayerPrefs.HasKey(PREF_KEY_PLAYER_LEVEL_SCORES))
        {
            PlayerPrefs.SetInt(PREF_KEY_PLAYER_LEVEL_SCORES, 0);
        }

        playerExperienceScores = PlayerPrefs.GetInt(PREF_KEY_PLAYER_LEVEL_SCORES);
    }

    public void AddPlayerExperience(int experience)
    {
        playerExperienceScores += experience;
        Save();
    }

    void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_PLAYER_LEVEL_SCORES, playerExperienceScores);
    }

    public int GetScoresToNextLevel()
    {
        return GetNextLevelExperience() - playerExperienceScores;
    }

    public int GetLevel()
    {
        return GetLevelFromScores(playerExperienceScores);
    }

    /// <summary>
    /// Returns the first index whose threshold exceeds scores, so levels count from 1. For example,
    /// 0 points gives 1, 600 gives 2, and reaching the last threshold gives levels.Length.
    /// </summary>
    public int GetLevelFromScores(float scores)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (scores < levels[i])
            {
                return i;
            }
        }
        return levels.Length;
    }

    public int GetNextLevelExperience()
    {
        int level = GetLevel();

        // At the top level there is no next threshold, so a large fixed number is returned
        // instead.
        if (level == levels.Length)         // Если последний
        {
            return 9999999;
        }
        return levels[level];
    }

    public float GetLevelScoresNormalized()
    {
        return GetLevelScoresNormalizedFromScores(playerExperienceScores);
    }

    /// <summary>
    /// Fraction of the way from the current level's start to the next threshold. For example, 600
    /// points is level 2, giving (600 - 500) / (1300 - 500) = 0.125.
    /// </summary>
    public float GetLevelScoresNormalizedFromScores(int fromScores)
    {
        int level = GetLevelFromScores(fromScores);

        if (level == levels.Length)         // Если последний
        {
            return 1f;
        }
        int start = fromScores - levels[level - 1];
        int end = levels[level] - levels[level - 1];
        return (float)start / end;
    }

    [ContextMenu("Reset level info")]
    void ResetScores()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_PLAYER_LEVEL_SCORES);
    }
}

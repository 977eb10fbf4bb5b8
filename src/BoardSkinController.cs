/*
 * Keeps one board skin instantiated under boardParent and stores the chosen type in PlayerPrefs.
 * On Start, Load reads the saved name, writing Default first if no name exists, and parses it to
 * the enum. It then calls SetSkin, which destroys the current children, spawns the prefab that
 * ShopBase supplies and saves the new choice.
 */
using UnityEngine;

public class BoardSkinController : MonoBehaviour
{
    public static BoardSkinController instance;
    public Transform boardParent;

    public static BoardSkinType currentSkin { get; private set; }

    private const string PREF_KEY_BOARD_TYPE = "BOARD_TYPE";

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Start()
    {
        Load();
    }

    private void Load()
    {
        if (!PlayerPrefs.HasKey(PREF_KEY_BOARD_TYPE))
            PlayerPrefs.SetString(PREF_KEY_BOARD_TYPE, BoardSkinType.Default.ToString());

        var load = PlayerPrefs.GetString(PREF_KEY_BOARD_TYPE);
        // Enum.Parse throws if the stored string no longer names a BoardSkinType member, so
        // renaming an enum value breaks loading for players who saved the old name.
        var boardType = (BoardSkinType)System.Enum.Parse(typeof(BoardSkinType), load);
        SetSkin(boardType);
    }

    private void Save()
    {
        PlayerPrefs.SetString(PREF_KEY_BOARD_TYPE, currentSkin.ToString());
    }

    public void SetSkin(BoardSkinType skinType)
    {
        DestroyOldBoard();

        GameObject boardPrefab = ShopBase.instance.GetBoardSkinOfType(skinType);
        GameObject newBoard = Instantiate(boardPrefab, boardParent);

        currentSkin = skinType;

        Save();
    }

    private void DestroyOldBoard()
    {
        foreach (Transform child in boardParent)
            Destroy(child.gameObject);
    }
}

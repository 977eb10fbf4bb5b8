/*
 * Switches an item to its highlighted look by setting the base image to the yellow sprite and
 * turning on the highlight background object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Highlighter : MonoBehaviour
{
    [SerializeField]
    public Image baseBackground;
    [SerializeField]
    public Image highlighterBackground;

    [SerializeField, Space(6)]
    public Sprite defBaseBackgroundSprite;
    [SerializeField]
    public Sprite yellowBaseBackgroundSprite;

    public void StartHighlight()
    {
        SetBaseSprite(yellowBaseBackgroundSprite);
        highlighterBackground.gameObject.SetActive(true);
    }

    private void SetBaseSprite(Sprite sprite)
    {   
        baseBackground.sprite = sprite;
    }
}

/*
 * A screen that, when hidden, destroys every child object under its container and then runs the
 * base hide animation.
 */
using UnityEngine;

public class AchievementList : UIScreen
{
    [SerializeField]
    public GameObject itemPref;
    [SerializeField]
    public Transform container;    
    
    public override void HideAnim()
    {
        Clear();
        base.HideAnim();
    }

    private void Clear()
    {
        foreach (Transform item in container)
        {
            Destroy(item.gameObject);
        }
    }
}

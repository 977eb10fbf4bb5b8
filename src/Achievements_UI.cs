/*
 * Queues achievement popups and plays them one at a time on a single Animator-driven panel. Show
 * appends an entry to a static list and starts ShowAsync only when that list has just become
 * non-empty. The coroutine fills the panel from the head of the list, triggers show and waits the
 * clip plus the display time. It then triggers hide, waits the clip again, and only then removes
 * the head.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievements_UI : MonoBehaviour
{
    [System.Serializable]
    public class Achievement_UI
    {
        public Sprite icon;
        public string aName;
        public string description;

        public Achievement_UI(Sprite _icon, string _name, string _desc)
        {
            icon = _icon;
            aName = _name;
            description = _desc;
        }
    }

    static List<Achievement_UI> pool = null;

    [SerializeField]
    Image icon;

    [SerializeField]
    Text aName, description;

    [Space(6)]
    [SerializeField]
    float animClipDuration, achievementDuration;

    static Achievements_UI thisAUI;
    static Animator anim;
    static bool isInitialized = false;

    void Awake()
    {
        anim = GetComponent<Animator>();
        if (anim != null)
        {
            isInitialized = true;
        }
        thisAUI = this;
        pool = new List<Achievement_UI>();
    }

    /// <summary>
    /// Ignored until Awake has found an Animator. Because the shown entry stays in the list until
    /// it is hidden, a count of one means no coroutine is running yet.
    /// </summary>
    public static void Show(Sprite _icon, string _name, string _description)
    {
        if (isInitialized == false)
        {
            return;
        }

        Achievement_UI aui = new Achievement_UI(_icon, _name, _description);
        pool.Add(aui);

        if (pool.Count == 1)
            thisAUI.StartCoroutine("ShowAsync");
    }

    public IEnumerator ShowAsync()
    {
        while (pool.Count > 0)
        {
            Setup(pool[0]);
            anim.SetTrigger("show");
            float time = animClipDuration + achievementDuration;
            yield return new WaitForSeconds(time);
            anim.SetTrigger("hide");
            yield return new WaitForSeconds(animClipDuration);
            pool.RemoveAt(0);
            yield return null;
        }
    }

    void Setup(Achievement_UI aui)
    {
        icon.sprite = aui.icon;
        aName.text = aui.aName;
        description.text = aui.description;
    }
}

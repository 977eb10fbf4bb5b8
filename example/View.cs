/*
 * Renders the running game as console text and turns typed commands into input. Describe rebuilds
 * a numbered list of visible buttons on every call: shown screens first, then top-level objects
 * holding texts or buttons outside any screen, then one line on the swing and the birds. Command
 * uses that list, as it stood at the last Describe, to click a button by number or name, or sets
 * the Horizontal axis, taps or waits through Host. Program calls Describe after each command, so
 * numbers refer to the latest print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// What the screen shows, as text, and the typed commands turned into clicks, taps and key presses.
public static class View
{
    public const float ClickTime = 0.25f;
    public const string Help = "commands: <button number or name>, left S, right S, wait S, kick, quit";

    /// <summary>
    /// Parallel lists: entry i holds a button and a string of its name followed by its label lines,
    /// and the printed number is i + 1; both are cleared at each Describe.
    /// </summary>
    static readonly List<Button> buttons = new List<Button>();
    static readonly List<string> names = new List<string>();

    public static string Describe()
    {
        StringBuilder sb = new StringBuilder();
        buttons.Clear();
        names.Clear();
        foreach (UIScreen screen in UnityEngine.Object.FindObjectsOfType<UIScreen>())
        {
            // Only screens whose Animator reports shown are printed, each as its own block.
            if (Shown(screen))
            {
                Block(sb, screen.transform);
            }
        }
        List<Transform> roots = new List<Transform>();
        AddRoots<Text>(roots);
        AddRoots<Button>(roots);
        foreach (Transform root in roots)
        {
            Block(sb, root);
        }
        return sb.AppendLine(World()).ToString();
    }

    // Active texts and buttons outside any screen: the objects they belong to.
    static void AddRoots<T>(List<Transform> roots) where T : Component
    {
        foreach (T item in UnityEngine.Object.FindObjectsOfType<T>())
        {
            if (item.GetComponentInParent<UIScreen>() == null)
            {
                Transform root = item.transform;
                // Climbs to the topmost ancestor, so texts and buttons from one hierarchy share
                // one block; the Contains check keeps each root once.
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (!roots.Contains(root))
                {
                    roots.Add(root);
                }
            }
        }
    }

    static void Block(StringBuilder sb, Transform root)
    {
        List<string> texts = new List<string>();
        List<string> btns = new List<string>();
        Walk(root, root, texts, btns, null);
        sb.AppendLine(("[" + Name(root.gameObject) + "] " + string.Join(" | ", texts)).TrimEnd());
        if (btns.Count > 0)
        {
            sb.Append("    ").AppendLine(string.Join("  ", btns));
        }
    }

    static void Walk(Transform t, Transform root, List<string> texts, List<string> btns, List<string> into)
    {
        GameObject g = t.gameObject;
        // Stops at inactive objects, at nested screens, which get their own block only when shown,
        // and at a hidden level reward popup; the root itself is never skipped for being a screen.
        if (!g.activeSelf || (t != root && g.GetComponent<UIScreen>() != null) || Hidden(g))
        {
            return;
        }
        // A button inside another button is not registered, and its texts join the outer button's
        // labels.
        Button button = into == null ? g.GetComponent<Button>() : null;
        List<string> target = button != null ? new List<string>() : into ?? texts;
        if (button != null)
        {
            buttons.Add(button);
            names.Add(Name(g));
        }
        // buttons.Count after the add is this button's 1-based number, e.g. the third button found
        // prints as (3).
        int number = buttons.Count;

        Text text = g.GetComponent<Text>();
        if (text != null && text.text.Length > 0)
        {
            target.Add(text.text.Replace("\n", " / "));
        }
        Slider slider = g.GetComponent<Slider>();
        if (slider != null)
        {
            target.Add(g.name + " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        Image image = g.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            target.Add("<" + image.sprite.name + ">");
        }
        Animator animator = g.GetComponent<Animator>();
        if (g.GetComponent<BankItemAnimator>() != null)
        {
            // An item neither bought nor failed adds an empty string, which is removed below with
            // the other empty labels.
            target.Add((animator.GetBool("succeed") ? "(bought)" : "") + (animator.GetBool("fail") ? "(failed)" : ""));
        }
        foreach (Transform child in t)
        {
            Walk(child, root, texts, btns, button != null ? target : into);
        }

        if (button != null)
        {
            // Drops empty labels and any equal to the button's name, so a Menu button labelled
            // Menu prints as (n) Menu without the repeat.
            target.RemoveAll(s => s.Length == 0 || s == Name(g));
            string labels = target.Count > 0 ? " \"" + string.Join(", ", target) + "\"" : "";
            btns.Add("(" + number + ") " + Name(g) + labels + (button.interactable ? "" : " [off]") + (Covered(button) ? " [covered]" : ""));
            // Appends the label lines so Click can match a button by any label as well as by its
            // name.
            names[number - 1] += "\n" + string.Join("\n", target);
        }
    }

    static bool Shown(Component screen)
    {
        return screen.GetComponent<Animator>().GetBool("shown");
    }

    // InterfaceManager keeps its screens in one parent: a later shown sibling lies over an earlier screen.
    static bool Covered(Button button)
    {
        UIScreen screen = button.GetComponentInParent<UIScreen>();
        if (screen == null || screen.transform.parent == null)
        {
            return false;
        }
        bool later = false;
        foreach (Transform sibling in screen.transform.parent)
        {
            if (later && sibling.GetComponent<UIScreen>() != null && Shown(sibling))
            {
                return true;
            }
            later |= sibling == screen.transform;
        }
        return false;
    }

    // The level reward popup is only seen while its animator shows it.
    static bool Hidden(GameObject g)
    {
        return g.GetComponent<GameOverScreenLevelReward>() != null && !g.GetComponent<Animator>().GetBool("popup");
    }

    static string Name(GameObject g)
    {
        return g.name.Replace("(Clone)", "");
    }

    static string World()
    {
        if (SwingBalancing.instance == null)
        {
            return "(world: none)";
        }
        StringBuilder sb = new StringBuilder("(world) swing ");
        float angle = SwingBalancing.instance.GetComponent<HingeJoint2D>().jointAngle;
        sb.Append(angle.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture)).Append(" deg");
        // A positive angle prints as leaning left with the hint to push right; 12.34 prints as
        // +12.3 deg, and 0 gets no hint.
        sb.Append(angle > 0 ? " (leans left: push right)" : angle < 0 ? " (leans right: push left)" : "");
        sb.Append(Time.timeScale == 0 ? ", paused" : "");
        if (SkinController.instance != null)
        {
            sb.Append(", skin ").Append(SkinController.instance.currentSkinType).Append(", board ").Append(BoardSkinController.currentSkin);
        }
        foreach (Bird bird in UnityEngine.Object.FindObjectsOfType<Bird>())
        {
            Vector3 p = bird.transform.position;
            // A bird in state None is reported as away and gets no position.
            sb.Append(" | bird ").Append(bird.state == BirdStateMain.None ? "away" : bird.state.ToString().ToLowerInvariant());
            if (bird.state != BirdStateMain.None)
            {
                sb.Append(" (").Append(p.x.ToString("0.0", CultureInfo.InvariantCulture)).Append(", ")
                    .Append(p.y.ToString("0.0", CultureInfo.InvariantCulture)).Append(")");
            }
        }
        return sb.ToString();
    }

    // Runs one command; returns a message for the user, or null.
    public static string Command(string line)
    {
        // Empty entries are removed, so runs of spaces give no empty words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        // One second is used when no number follows; an unparseable number becomes -1, and Hold
        // rejects it the same way as a typed negative number.
        float seconds = 1f;
        if (words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            seconds = -1f;
        }
        switch (words[0].ToLowerInvariant())
        {
            case "wait":
                return Hold(0f, seconds);
            case "left":
                return Hold(-1f, seconds);
            case "right":
                return Hold(1f, seconds);
            case "kick":
                return Kick();
            case "help":
                return Help;
        }
        // Any other first word falls through to Click with the whole trimmed line, so names of
        // several words are matched as typed.
        return Click(line.Trim());
    }

    static string Hold(float axis, float seconds)
    {
        if (seconds < 0f)
        {
            return "seconds? " + Help;
        }
        // The axis is set only around Host.Run and put back to 0 afterwards, so a tilt does not
        // carry into the next command.
        Input.SetAxis("Horizontal", axis);
        Host.Run(seconds);
        Input.SetAxis("Horizontal", 0f);
        return null;
    }

    static string Kick()
    {
        foreach (Bird bird in UnityEngine.Object.FindObjectsOfType<Bird>())
        {
            Vector3 point = Camera.main.WorldToScreenPoint(bird.transform.position);
            // Only a bird that is not away and whose screen point lies inside the screen is
            // tapped; the first such bird found wins, and a single 1/60 second frame follows.
            if (bird.state != BirdStateMain.None && point.x >= 0 && point.x <= UnityEngine.Screen.width
                && point.y >= 0 && point.y <= UnityEngine.Screen.height)
            {
                Input.Tap(point);
                Host.Frame(1f / 60f);
                return null;
            }
        }
        return "no bird on the screen";
    }

    // A button of the last print, by number, name or label; clicked only if shown, not covered and interactable.
    static string Click(string what)
    {
        int index;
        if (!int.TryParse(what, out index))
        {
            // A case-insensitive whole-line match against the name or any label; FindLastIndex
            // prefers the last printed match, and a miss gives -1 + 1 = 0, which the range check
            // rejects.
            index = names.FindLastIndex(n => Array.Exists(n.Split('\n'),
                s => string.Equals(s, what, StringComparison.OrdinalIgnoreCase))) + 1;
        }
        if (index < 1 || index > buttons.Count)
        {
            return "no such button. " + Help;
        }
        Button button = buttons[index - 1];
        // The list dates from the last print, so the button may since have been destroyed,
        // deactivated or disabled; Unity's null comparison catches a destroyed one.
        if (button == null || !button.gameObject.activeInHierarchy || !button.interactable)
        {
            return "that button does not answer now";
        }
        if (Covered(button))
        {
            return "that button is covered by another screen";
        }
        button.onClick.Invoke();
        // After the click, Host.Run is called with ClickTime, 0.25.
        Host.Run(ClickTime);
        return null;
    }
}

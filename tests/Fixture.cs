using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A test starts as a new launch of the game: engine reset, the game's statics back to their start values.
public static class G
{
    static readonly StringWriter log = new StringWriter();

    static G()
    {
        // Web requests of the game go to a dead local proxy: no test reaches a remote address.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1", true);
        Console.SetError(log);
        SnapshotStatics();
    }

    // The engine's log (standard error) since the last Fresh().
    public static string Log
    {
        get { return log.ToString(); }
    }

    static readonly List<(FieldInfo, object)> statics = new List<(FieldInfo, object)>();

    // The game's static fields as a new process has them.
    static void SnapshotStatics()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute)))
                continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly)
                    statics.Add((f, f.GetValue(null)));
        }
    }

    public static void Restart()
    {
        Host.Reset();
        foreach ((FieldInfo f, object value) in statics)
            f.SetValue(null, value);
    }

    public static void Fresh()
    {
        Restart();
        PlayerPrefs.DeleteAll();
        log.GetStringBuilder().Clear();
    }

    // Launches MainScene as the example builds it; `before` sets saved data first.
    public static void Launch(Action before = null, bool fresh = true, bool agreed = true)
    {
        if (fresh)
            Fresh();
        else
            Restart();
        if (agreed)
            PlayerPrefs.SetInt("GDPR_AGREEMENT", 1);
        if (before != null)
            before();
        Scenes.Register();
        SceneManager.LoadScene("MainScene");
        Host.Run(0.1f);
    }

    public static T Make<T>(string name = "go") where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // Clicks a shown, interactable button by name or label as the example does; null when clicked.
    public static string Click(string button)
    {
        View.Describe();
        return View.Command(button);
    }

    public static bool Shown(Component screen)
    {
        return screen.GetComponent<Animator>().GetBool("shown");
    }

    public static string Out(Action action)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return w.ToString();
    }

    public static T Get<T>(object o, string member)
    {
        const BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        PropertyInfo p = o.GetType().GetProperty(member, f);
        return (T)(p != null ? p.GetValue(o) : o.GetType().GetField(member, f).GetValue(o));
    }

    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }

    public static void SetQuests(QuestType first, int firstTarget, QuestType second, int secondTarget)
    {
        PlayerPrefs.SetString("FIRST_QUEST", JsonUtility.ToJson(new QuestSaveData { type = first, targetValue = firstTarget }));
        PlayerPrefs.SetString("SECOND_QUEST", JsonUtility.ToJson(new QuestSaveData { type = second, targetValue = secondTarget }));
    }

    public static float Angle
    {
        get { return SwingBalancing.instance.GetComponent<HingeJoint2D>().jointAngle; }
    }

    // Clicks Play and waits out the countdown.
    public static void Play()
    {
        if (Click("Play") != null)
            throw new InvalidOperationException("Play is not shown");
        Host.Run(2f);
    }

    // Holds the swing upright with the axis for `seconds` of game time, or until `done`.
    public static void Balance(float seconds, Func<bool> done = null)
    {
        for (float t = 0; t < seconds && (done == null || !done()); t += 1 / 60f)
        {
            Input.SetAxis("Horizontal", Mathf.Clamp(Angle / 5f, -1f, 1f));
            Host.Frame(1 / 60f);
        }
        Input.SetAxis("Horizontal", 0f);
    }

    // Pushes the swing over until the round ends.
    public static void TipOver()
    {
        Input.SetAxis("Horizontal", -1f);
        for (int i = 0; i < 600 && GameManager.isPlaying; i++)
            Host.Frame(1 / 60f);
        Input.SetAxis("Horizontal", 0f);
    }

    // Frames of 1/60 s, giving background downloads real time, until done or `seconds` of game time.
    public static void Until(Func<bool> done, float seconds = 5)
    {
        for (float t = 0; !done() && t < seconds; t += 1 / 60f)
        {
            Host.Frame(1 / 60f);
            Thread.Sleep(15);
        }
    }
}

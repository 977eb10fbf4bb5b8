// Stand-in for Unity's engine: the host's side (stand-in only): the frame loop and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static AsyncOperation pendingScene;
        internal static bool inFrame;
        // While above 0 (a scene builder or an Instantiate runs), Awake and the first OnEnable wait.
        internal static int hold;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private const double Epsilon = 1e-5;

        public static void Frame(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.NewFrame();
                Component[] snapshot = components.ToArray();
                foreach (Component c in snapshot)
                {
                    if (c is MonoBehaviour mb && !mb.started && mb.live)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                }
                foreach (Component c in snapshot)
                {
                    if (c is MonoBehaviour mb && mb.started && mb.live)
                    {
                        Send(mb, "Update");
                    }
                }
                RunInvokes();
                RunCoroutines();
                DestroyPending();
                StepSceneLoad();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60 - 1e-3); i > 0; i--)
            {
                Frame(1f / 60);
            }
        }

        public static void Reset()
        {
            pendingDestroys.Clear();
            DestroyAll();
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            hold = 0;
            SceneManagement.SceneManager.activeSceneName = "";
            Time.Clear();
            Input.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        // Calls a message or an invoked method; like Unity, an exception is logged and the game goes on.
        internal static void Send(Component target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Component owner, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (name == null || co.methodName == name))
                {
                    co.done = true;
                }
            }
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object wait = co.routine.Current;
            co.waitFor = wait;
            co.yieldFrame = Time.frameCount;
            if (wait is WaitForSeconds scaled)
            {
                co.wakeTime = Time.scaledClock + scaled.seconds;
            }
            else if (wait is WaitForSecondsRealtime real)
            {
                co.wakeTime = Time.unscaledClock + real.seconds;
            }
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (co.waitFor)
            {
                case WaitForSeconds _:
                    return Time.scaledClock + Epsilon >= co.wakeTime;
                case WaitForSecondsRealtime _:
                    return Time.unscaledClock + Epsilon >= co.wakeTime;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && IsReady(co))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (Time.scaledClock + Epsilon >= invocation.at && invokes.Remove(invocation) && !invocation.owner.destroyed)
                {
                    Send(invocation.owner, invocation.method);
                }
            }
        }

        private static void DestroyPending()
        {
            while (pendingDestroys.Count > 0)
            {
                Object target = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (target is Component c && !(c is Transform))
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(target is Component))
            {
                target.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Kill(c);
            }
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Kill(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            StopCoroutines(c, null);
            invokes.RemoveAll(i => i.owner == (object)c);
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        // Awake and OnEnable for everything that waited while hold was above 0, in creation order.
        internal static void Release()
        {
            if (--hold == 0)
            {
                foreach (Component c in components.ToArray())
                {
                    c.Refresh();
                }
            }
        }

        private static void StepSceneLoad()
        {
            AsyncOperation op = pendingScene;
            if (op == null)
            {
                return;
            }
            if (op.progress < 0.9f)
            {
                op.progress = 0.9f;
            }
            else if (op.ready)
            {
                pendingScene = null;
                SceneManagement.SceneManager.Switch(op);
                return;
            }
            op.ready = op.allowSceneActivation;
        }
    }
}

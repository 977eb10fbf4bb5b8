// Stand-in for Unity's engine: scenes are built in code by builders registered by name (stand-in only).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeSceneName = "";

        // Stand-in only: the builder creates the scene's objects, as Unity loads a scene file.
        public static void Register(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeSceneName);
        }

        // In a frame the switch comes at the frame's end; from the host, outside a frame, at once.
        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = Prepare(sceneName);
            if (op != null)
            {
                op.progress = 0.9f;
                op.ready = true;
                if (!Host.inFrame)
                {
                    Switch(op);
                }
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Prepare(sceneName);
        }

        private static AsyncOperation Prepare(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it.");
                return null;
            }
            Host.pendingScene = new AsyncOperation { sceneName = sceneName };
            return Host.pendingScene;
        }

        // The old scene's objects are destroyed; Awake and OnEnable wait until the builder returns.
        internal static void Switch(AsyncOperation op)
        {
            if (Host.pendingScene == op)
            {
                Host.pendingScene = null;
            }
            Host.DestroyAll();
            Host.pendingDestroys.Clear();
            activeSceneName = op.sceneName;
            Host.hold++;
            try
            {
                builders[op.sceneName]();
            }
            finally
            {
                Host.Release();
            }
            op.progress = 1;
        }
    }
}

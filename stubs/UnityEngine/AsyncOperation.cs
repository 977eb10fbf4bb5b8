// Stand-in for Unity's engine: a scene loading in the background.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool ready;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
    }
}

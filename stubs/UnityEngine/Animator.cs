// Stand-in for Unity's Animator: keeps its parameters; no state machine, one clip of 1 s.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        // A trigger reads as a bool that stays set.
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            // Any name is accepted here; Unity logs a warning for parameters the controller lacks.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Always gives one 1-second clip, unlike Unity, which returns the clips playing on
            // that layer.
            return new AnimatorClipInfo[] { new AnimatorClipInfo(new AnimationClip(1f)) };
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; }
    }

    public class AnimationClip : Object
    {
        internal AnimationClip(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }
}

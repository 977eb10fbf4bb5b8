// Stand-in for Unity's Input: axes and taps come from the host (SetAxis, Tap).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool tapPending;
        static Vector3 pendingPoint;
        static bool tapThisFrame;

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && tapThisFrame;
        }

        // Stand-in only: GetAxis returns the value (-1..1) until it is changed.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }

        // Stand-in only: on the next frame GetMouseButtonDown(0) is true and mousePosition is the point.
        public static void Tap(Vector3 screenPoint)
        {
            pendingPoint = screenPoint;
            tapPending = true;
        }

        internal static void NewFrame()
        {
            tapThisFrame = tapPending;
            if (tapPending)
            {
                mousePosition = pendingPoint;
            }
            tapPending = false;
        }

        internal static void Clear()
        {
            axes.Clear();
            tapPending = false;
            tapThisFrame = false;
            mousePosition = Vector3.zero;
        }
    }
}

// Stand-in for Unity's UI components: they hold what the screen would show; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField]
        float sliderValue;

        // 0..1
        public float value
        {
            get { return sliderValue; }
            // Clamps to 0..1 only; Unity clamps to minValue..maxValue and also fires
            // onValueChanged.
            set { sliderValue = Mathf.Clamp01(value); }
        }
    }
}

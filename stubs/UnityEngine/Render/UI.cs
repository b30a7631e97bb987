// Stand-in for the Unity engine: namespace UnityEngine.UI (Graphic, Image, Text, Slider). Data only, but a
// slider raises onValueChanged; their objects hold a RectTransform.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float fill = 1f;

        /// <summary>Kept within 0..1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";

        public Text() { color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f); }
    }

    public class Slider : Behaviour
    {
        public UnityEngine.Events.UnityEvent<float> onValueChanged = new UnityEngine.Events.UnityEvent<float>();
        private float valueField;

        /// <summary>A change of value raises onValueChanged.</summary>
        public float value
        {
            get { return valueField; }
            set
            {
                if (value == valueField) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

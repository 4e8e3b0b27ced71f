// Stand-in for UnityEngine.UI: Text, Image, Button, Toggle, Slider, ScrollRect and ColorBlock.
// Nothing is drawn; the controls hold their state and raise their events as Unity's do.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Controls that only hold state and raise their events from setters.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;

        /// <summary>
        /// Equality looks only at normalColor, the one field here; Unity's ColorBlock compares all
        /// of its colours, its multiplier and its fade duration.
        /// </summary>
        public static bool operator ==(ColorBlock a, ColorBlock b) { return a.normalColor == b.normalColor; }
        public static bool operator !=(ColorBlock a, ColorBlock b) { return !(a == b); }
        public override bool Equals(object o) { return o is ColorBlock && this == (ColorBlock)o; }
        public override int GetHashCode() { return normalColor.GetHashCode(); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        /// <summary>onValueChanged fires only when the value changes.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField] float m_Value;

        /// <summary>Clamped to the range; onValueChanged fires only when the value changes.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

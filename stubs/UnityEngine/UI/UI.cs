// Stand-in for the Unity engine: the UI components (Text, Image, Button, Slider, Toggle, InputField, ScrollRect,
// Scrollbar, CanvasGroup, Shadow, Canvas) keep their values; nothing is drawn. Button.onClick invokes its listeners.
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's UI components as plain property holders. Unlike Unity, CrossFadeAlpha
    /// stores the target alpha at once and ignores the duration, and Press skips the event system
    /// and any parent CanvasGroup's interactable flag.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public class Canvas : Behaviour { public int sortingOrder { get; set; } public bool overrideSorting { get; set; } }
    public class Sprite : Object { }
    public class Font : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public float crossFadeAlpha { get; private set; } = 1f;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => crossFadeAlpha = alpha;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }
    public class RawImage : Graphic { }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
    }
    public class Outline : Shadow { }

    public class Selectable : Behaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// What the event system does when the player taps this button.
        public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on = true;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value { get => current; set { var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
        public float normalizedValue { get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        float current;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get => current; set { var v = Mathf.Clamp01(value); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
        public float size { get; set; } = 0.2f;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        /// <summary>
        /// Only stored here; Unity derives it from the content bounds, and setting it moves the
        /// content.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
        public Vector2 velocity { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        /// <summary>
        /// Stored as given; Unity's InputField cuts text longer than a positive characterLimit.
        /// </summary>
        public string text { get; set; } = "";
        public int characterLimit { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }
}

// Stand-in for Unity's UnityEngine.UI and CanvasGroup (value holders): controls keep values and raise their events; nothing is laid out or drawn.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float planeDistance { get; set; } = 100f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        private bool _isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        private float _value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        /// <summary>Kept within minValue..maxValue, as Unity's slider does.</summary>
        public float value
        {
            get => _value;
            set { value = Mathf.Clamp(value, minValue, maxValue); if (_value == value) return; _value = value; onValueChanged.Invoke(value); }
        }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// Only clears the helper; Unity's default adds a quad covering the graphic's rect in its
        /// color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1f;
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        protected float m_MatchWidthOrHeight = 0f;
        protected float m_ReferencePixelsPerUnit = 100f;
        internal float scaleFactor = 1f;
        internal float referencePixelsPerUnit = 100f;
        /// <summary>
        /// Empty here, so the scale factor stays as set; Unity computes it from the screen size,
        /// the reference resolution and the match setting.
        /// </summary>
        protected virtual void HandleScaleWithScreenSize() { }
        protected void SetScaleFactor(float scaleFactor) { this.scaleFactor = scaleFactor; }
        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit) { this.referencePixelsPerUnit = referencePixelsPerUnit; }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity { get; set; }
    }
}

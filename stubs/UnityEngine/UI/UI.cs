// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Text, Image, Button, InputField). Nothing is drawn;
// the components store what the scripts set. UI objects' transform is a RectTransform.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// Unset, the material is null in this stub, unlike Unity, whose getter falls back to the
        /// default material.
        /// </summary>
        public virtual Material material { get; set; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        readonly TextGenerator m_Generator = new TextGenerator();

        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextGenerator cachedTextGenerator { get { return m_Generator; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        public virtual void SetNativeSize() { if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class InputField : Selectable
    {
        public virtual string text { get; set; } = "";
    }
}

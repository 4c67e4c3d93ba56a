// Stand-in for the UnityEngine.UI controls (the engine is not here): Selectable, Button, Toggle, InputField, Dropdown, ScrollRect.
// No input is read: a click is an OnPointerClick call, typing is setting text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        private Graphic targetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The target graphic as an Image; like the editor, it defaults to the Graphic on the same object.</summary>
        public Image image
        {
            get
            {
                if (targetGraphic == null)
                {
                    targetGraphic = GetComponent<Graphic>();
                }
                return targetGraphic as Image;
            }
            set { targetGraphic = value; }
        }

        /// <summary>
        /// Returns the stored flag alone; Unity's also reads false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] private ButtonClickedEvent m_OnClick;

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ??= new ButtonClickedEvent(); }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// eventData is ignored, so a click with any pointer button invokes onClick; Unity's Button
        /// reacts to the left button only.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn = true;
        [NonSerialized] private ToggleEvent m_OnValueChanged;

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged ??= new ToggleEvent(); }
            set { m_OnValueChanged = value; }
        }

        /// <summary>A change runs <see cref="onValueChanged"/>.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// As with Button, eventData is ignored here, while Unity's Toggle flips only on a
        /// left-button click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [NonSerialized] private OnChangeEvent m_OnValueChanged;
        [NonSerialized] private SubmitEvent m_OnEndEdit;

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged ??= new OnChangeEvent(); }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Run by whoever finishes the editing (the engine's keyboard is not here).</summary>
        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit ??= new SubmitEvent(); }
            set { m_OnEndEdit = value; }
        }

        /// <summary>A change runs <see cref="onValueChanged"/>, as typing does.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value ??= "";
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int m_Value;
        [NonSerialized] private DropdownEvent m_OnValueChanged;

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged ??= new DropdownEvent(); }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The chosen option's index; a change runs <see cref="onValueChanged"/>.</summary>
        public int value
        {
            get { return m_Value; }
            // Any int is stored, since there is no options list to bound it; Unity clamps the
            // value to the options' index range.
            set
            {
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Keeps its scroll position as numbers (0 = bottom/left, 1 = top/right); the content is not moved.</summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Vertical = true;
        private Vector2 position = new Vector2(0f, 1f);

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return position; }
            set { position = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return position.x; }
            set { position = new Vector2(value, position.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return position.y; }
            set { position = new Vector2(position.x, value); }
        }
    }
}

// Part of the Unity engine stand-in: UI controls (Selectable, Button, InputField, ScrollRect); a click or typing is done by calling them.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // a click on an active, enabled and interactable button raises onClick
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public partial class InputField : Selectable
    {
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }

        string m_text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // setting the text (the player typing) raises onValueChanged, then onEndEdit as the field is left
        public string text
        {
            get => m_text;
            set
            {
                string v = value ?? "";
                if (v == m_text) return;
                m_text = v;
                onValueChanged.Invoke(v);
                onEndEdit.Invoke(v);
            }
        }
    }

    public partial class ScrollRect : UIBehaviour { }
}

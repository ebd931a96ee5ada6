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
        string m_text = "";

        // setting the text is the player typing
        public string text { get => m_text; set => m_text = value ?? ""; }
    }

    public partial class ScrollRect : UIBehaviour { }
}

/*
 * Forwards pointer clicks on this UI object to a serializable UnityEvent, passing the clicked
 * GameObject; when no event is assigned, nothing happens.
 */
using UnityEngine.EventSystems;

public class ButtonClickHandler : UnityEngine.MonoBehaviour, IPointerClickHandler
{
    public ButtonClickEvent DidClickEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (DidClickEvent == null)
        {
            return;
        }
        DidClickEvent.Invoke(gameObject);
    }
}
// UnityEvent
[System.Serializable]
public class ButtonClickEvent : UnityEngine.Events.UnityEvent<UnityEngine.GameObject>{ }

/*
 * Hovering the pointer over this object also selects it in the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonBehaviour : EventTrigger
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}

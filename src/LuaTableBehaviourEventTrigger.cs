/*
 * Overrides the EventTrigger handlers with empty bodies and never calls the base handlers. As a
 * result, pointer, drag, selection, move, scroll, submit and cancel events still reach this
 * component, but the entries configured on the trigger are not run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LuaTableBehaviourEventTrigger : EventTrigger {
    /// <summary>
    /// Because this override is empty and skips the base method, any entry registered for this
    /// event does nothing.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
    }

    public override void OnCancel(BaseEventData eventData)
    {
    }

    public override void OnDeselect(BaseEventData eventData)
    {
    }

    public override void OnDrag(PointerEventData eventData)
    {
    }

    public override void OnDrop(PointerEventData eventData)
    {
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }

    public override void OnMove(AxisEventData eventData)
    {
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnScroll(PointerEventData eventData)
    {
    }

    public override void OnSelect(BaseEventData eventData)
    {
    }

    public override void OnSubmit(BaseEventData eventData)
    {
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
    }
}

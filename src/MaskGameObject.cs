/*
 * Forwards drag and pointer-down events that reach this mask to pointeDownGameObject, so that
 * target reacts as if it had been touched. With no target set, the events end here. Begin-drag,
 * end-drag and pointer-down send fresh PointerEventData, while drag passes the received data
 * through unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MaskGameObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public GameObject pointeDownGameObject;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (pointeDownGameObject != null)
        {
            // The fresh data carries none of the received pointer's position or press details,
            // only the current EventSystem.
            eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(pointeDownGameObject, eventData, ExecuteEvents.beginDragHandler);
        }
    }

    public void OnDrag(PointerEventData eventData)
    { 
        if (pointeDownGameObject != null)
        {
            ExecuteEvents.Execute(pointeDownGameObject, eventData, ExecuteEvents.dragHandler);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (pointeDownGameObject != null)
        {
            eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(pointeDownGameObject, eventData, ExecuteEvents.endDragHandler);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointeDownGameObject != null)
        {
            eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(pointeDownGameObject, eventData, ExecuteEvents.pointerDownHandler);
        }
    }
}

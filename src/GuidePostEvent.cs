/*
 * Forwards pointer clicks, presses, scrolls and drags on this object to the other objects under
 * the same pointer. Each handler hands its event to PassEvent with the matching ExecuteEvents
 * function, so lower objects react as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GuidePostEvent : MonoBehaviour, 
    IPointerClickHandler,
    IScrollHandler,
    IDragHandler,
    IPointerDownHandler,
    IBeginDragHandler,
    IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.beginDragHandler);
    }

    public void OnDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.dragHandler);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.endDragHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnScroll(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.scrollHandler);
    }

    //透传
    private void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) 
        where T : IEventSystemHandler
    {
        // A new list is built for every event, and RaycastAll fills it with all hits under the
        // pointer, the top one included.
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data,results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            // Skipping the current hit keeps the object that already got this event from getting
            // it a second time.
            if(current != results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject,data,function);
            }
        }
    }
}

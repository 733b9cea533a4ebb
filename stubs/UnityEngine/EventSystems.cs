// Stand-in for UnityEngine.EventSystems: pointer events, the handler interfaces, ExecuteEvents,
// and EventSystem.current.RaycastAll over the active graphics under a point (top-most first,
// skipping those under a CanvasGroup that does not block raycasts or a filter that refuses).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
        public Camera pressEventCamera;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static readonly EventFunction<IScrollHandler> scrollHandler = (h, d) => h.OnScroll((PointerEventData)d);

        // Calls the handler on every active component of the object that implements it.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in handlers) functor(h, eventData);
            return handlers.Count > 0;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem instance;
        /// <summary>
        /// Made on first use when none is set, whereas Unity's EventSystem.current is null while no
        /// EventSystem is enabled.
        /// </summary>
        public static EventSystem current { get => instance ?? (instance = new EventSystem()); set => instance = value; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (var root in Player.roots.ToList()) Walk(root.transform, eventData.position, hits);
            // Stacking comes only from walk order: later siblings, descendants and later roots
            // count as on top. Canvas sortingOrder and overrideSorting are not consulted, unlike
            // Unity, which sorts hits by canvas sort order before depth.
            hits.Reverse();
            for (int i = 0; i < hits.Count; i++) raycastResults.Add(new RaycastResult { gameObject = hits[i], depth = hits.Count - i });
        }

        static void Walk(Transform t, Vector2 point, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var g = t.GetComponent<Graphic>();
            if (g != null && g.isActiveAndEnabled && g.raycastTarget && Accepts(t, point)) hits.Add(t.gameObject);
            foreach (var c in t.children.ToList()) Walk(c, point, hits);
        }

        static bool Accepts(Transform t, Vector2 point)
        {
            if (!(t is RectTransform rt) || !RectTransformUtility.RectangleContainsScreenPoint(rt, point, null)) return false;
            for (var p = t; p != null; p = p.parent)
            {
                var group = p.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts) return false;
                foreach (var f in p.gameObject.GetComponents<ICanvasRaycastFilter>())
                    if (!f.IsRaycastLocationValid(point, null)) return false;
            }
            return true;
        }
    }
}

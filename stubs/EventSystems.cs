// Stand-in for Unity's EventSystems (UnityEngine.EventSystems): handler interfaces, pointer data, EventTrigger, and the host's pointer dispatch
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData { }

    /// <summary>
    /// Only the button is carried here. Unity's PointerEventData also holds position, delta and the
    /// press and drag targets, and its constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    /// <summary>
    /// Unity's EventTrigger also implements the scroll, select, deselect, move, update-selected,
    /// potential-drag, submit and cancel handlers. Here, entries with those event ids are kept but
    /// never invoked.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers { get { return m_Delegates ?? (m_Delegates = new List<Entry>()); } }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            List<Entry> list = triggers;
            for (int i = 0, n = list.Count; i < n && i < list.Count; i++)
            {
                Entry e = list[i];
                if (e != null && e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { Execute(EventTriggerType.Drop, eventData); }
    }

    // The host's pointer: what Unity's input module sends when the pointer acts on a UI object.
    public static class ExecuteEvents
    {
        // Pointer down to the first handler from the target up; up to the pressed object; click to the first click handler.
        public static void Click(GameObject target, PointerEventData.InputButton button)
        {
            if (target == null) return;
            PointerEventData data = Point(target, button);
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            if (pressed == null) pressed = GetEventHandler<IPointerClickHandler>(target);
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            // Unity's input module sends a click only when the release lands on the object that
            // took the press. Here the click always goes to the first click handler found from the
            // target upward.
            Execute<IPointerClickHandler>(GetEventHandler<IPointerClickHandler>(target), h => h.OnPointerClick(data));
        }

        // Begin drag and drag on the source's drag handler, drop on the target's drop handler, end drag on the source.
        public static void Drag(GameObject from, GameObject to)
        {
            if (from == null) return;
            PointerEventData data = Point(from, PointerEventData.InputButton.Left);
            GameObject dragged = GetEventHandler<IDragHandler>(from) ?? GetEventHandler<IBeginDragHandler>(from);
            if (dragged == null) return;
            // Unity's input module sends InitializePotentialDrag before begin drag; no such event
            // is sent here.
            Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            if (to != null) data = Point(to, PointerEventData.InputButton.Left);
            Execute<IDragHandler>(dragged, h => h.OnDrag(data));
            if (to != null) ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
            Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
        }

        // Enter and exit go to the target and each of its parents, as Unity's hover does.
        public static void Enter(GameObject target)
        {
            if (target == null) return;
            PointerEventData data = Point(target, PointerEventData.InputButton.Left);
            foreach (GameObject go in Chain(target)) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
        }

        public static void Exit(GameObject target)
        {
            if (target == null) return;
            PointerEventData data = Point(target, PointerEventData.InputButton.Left);
            foreach (GameObject go in Chain(target)) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
        }

        /// <summary>
        /// In Unity, Input.mousePosition is read-only and comes from the device. Here each dispatch
        /// writes the target's world position into it.
        /// </summary>
        static PointerEventData Point(GameObject target, PointerEventData.InputButton button)
        {
            Input.mousePosition = target.transform.position;
            return new PointerEventData { button = button };
        }

        static List<GameObject> Chain(GameObject target)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = target.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            List<T> list = Handlers<T>(go);
            foreach (T h in list) Engine.Call(() => call(h));
            return list.Count > 0;
        }

        static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            if (target == null) return null;
            foreach (GameObject go in Chain(target))
                if (Handlers<T>(go).Count > 0) return go;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(target);
            if (go != null) Execute(go, call);
            return go;
        }
    }
}

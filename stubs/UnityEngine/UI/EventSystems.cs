// Stand-in for the Unity engine: UnityEngine.EventSystems (EventTrigger, pointer events) and Engine.FireEvent, which
// stands in for the input module: there is no raycasting, the caller names the object under the pointer.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public enum EventTriggerType { PointerEnter = 0, PointerDown = 2, PointerUp = 3 }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
            set { m_Delegates = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;

    public static partial class Engine
    {
        // As Unity's input module: the event goes to the first object, from go up through its parents, that has an
        // active and enabled handler for it (an EventTrigger counts for every type), and to all its handlers there.
        public static void FireEvent(GameObject go, EventTriggerType type, Vector2 position)
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new PointerEventData { position = position };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
                {
                    if (!mb.isActiveAndEnabled) continue;
                    if (type == EventTriggerType.PointerDown && mb is IPointerDownHandler down) Guard(() => down.OnPointerDown(data));
                    else if (type == EventTriggerType.PointerUp && mb is IPointerUpHandler up) Guard(() => up.OnPointerUp(data));
                    else if (type == EventTriggerType.PointerEnter && mb is EventTrigger trigger) Guard(() => trigger.OnPointerEnter(data));
                    else continue;
                    handled = true;
                }
                if (handled) return;
            }
        }
    }
}

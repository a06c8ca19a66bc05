// Stand-in for Unity's UnityEngine.EventSystems (value holders): event system, pointer data and raycast results (no raycasters).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class EventSystem : Behaviour
    {
        private static EventSystem _current;
        // Falls back to the first event system in the scene.
        public static EventSystem current
        {
            get { if (_current == null) _current = Object.FindObjectOfType<EventSystem>(); return _current; }
            set => _current = value;
        }
        public int pixelDragThreshold { get; set; } = 10;
        // No raycasters exist, so nothing is hit.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }
}

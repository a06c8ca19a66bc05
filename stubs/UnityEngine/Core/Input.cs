// Stand-in for Unity's UnityEngine.Input: the touches, mouse button and keys that the start program feeds frame by frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, J = 106 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static readonly List<Vector2> queuedTaps = new List<Vector2>();
        private static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();
        private static Touch[] current = new Touch[0];

        public static Touch[] touches { get { return current.ToArray(); } }
        public static int touchCount { get { return current.Length; } }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Any(t => t.phase == TouchPhase.Began); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Stand-in: a finger taps the screen at the position in the next frame (and lifts in the one after).</summary>
        public static void QueueTap(Vector2 position) { queuedTaps.Add(position); }

        /// <summary>Stand-in: the key is pressed in the next frame.</summary>
        public static void QueueKey(KeyCode key) { queuedKeys.Add(key); }

        internal static void BeginFrame()
        {
            var lifted = current.Where(t => t.phase == TouchPhase.Began).Select(t => new Touch { phase = TouchPhase.Ended, position = t.position });
            current = queuedTaps.Take(1).Select(p => new Touch { phase = TouchPhase.Began, position = p }).Concat(lifted).ToArray();
            if (queuedTaps.Count > 0) { mousePosition = queuedTaps[0]; queuedTaps.RemoveAt(0); }
            keysDown.Clear();
            keysDown.AddRange(queuedKeys);
            queuedKeys.Clear();
        }

        internal static void Clear() { queuedTaps.Clear(); queuedKeys.Clear(); keysDown.Clear(); current = new Touch[0]; }
    }
}

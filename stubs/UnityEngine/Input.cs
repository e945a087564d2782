// Stand-in for UnityEngine.Input: keys and one finger, fed by the host's key, touch and release commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static Vector2? _finger;
        private static Vector2 _lastPosition;
        private static Touch[] _touches = new Touch[0];
        private static bool _began;
        private static bool _released;
        private static float _changedAt;

        /// <summary>
        /// In this stub a key reads as held only in the one frame after Press, just as GetKeyDown
        /// does, because BeginFrame refills the held set from the presses of the last frame only,
        /// unlike Unity, where GetKey stays true for as long as the key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        /// <summary>
        /// Only button 0 can report a press here, and only when the first touch is in its Began
        /// phase, unlike Unity, which also reads the real mouse and its other buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _touches.Length > 0 && _touches[0].phase == TouchPhase.Began;
        }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])_touches.Clone(); }
        }

        internal static void Press(KeyCode key)
        {
            _pending.Add(key);
        }

        internal static void TouchAt(Vector2 position)
        {
            _began = !_finger.HasValue;
            _finger = position;
        }

        internal static void Release()
        {
            _released = _finger.HasValue;
        }

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(_pending);
            _pending.Clear();
            if (!_finger.HasValue)
            {
                _touches = new Touch[0];
                return;
            }
            var position = _finger.Value;
            var phase = _began ? TouchPhase.Began : _released ? TouchPhase.Ended : position != _lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
            // deltaTime: the time since the touch last changed (began or moved).
            var deltaTime = phase == TouchPhase.Began ? 0f : Time.time - _changedAt;
            // tapCount is always 1 in this stub, unlike Unity, which counts quick successive taps
            // of the same finger.
            _touches = new[] { new Touch { fingerId = 0, position = position, deltaPosition = _began ? Vector2.zero : position - _lastPosition, phase = phase, tapCount = 1, deltaTime = deltaTime } };
            if (phase == TouchPhase.Began || phase == TouchPhase.Moved)
            {
                _changedAt = Time.time;
            }
            _lastPosition = position;
            _began = false;
        }

        internal static void EndFrame()
        {
            if (_released)
            {
                _released = false;
                _finger = null;
            }
        }

        internal static void Reset()
        {
            _pending.Clear();
            _down.Clear();
            _finger = null;
            _touches = new Touch[0];
            _began = _released = false;
        }
    }
}

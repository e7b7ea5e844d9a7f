// Stand-in for UnityEngine.Input as on a phone with one finger, and the mouse messages
// (OnMouseDown, OnMouseDrag, OnMouseUp, OnMouseUpAsButton) sent to the collider under it.
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static bool _held, _wasHeld, _pressRequest, _releaseRequest;
        private static Vector3 _position;
        private static KeyCode _key, _keyRequest;
        private static Collider2D _mouseTarget;

        public static Vector3 mousePosition { get { return _position; } }
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _held && !_wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !_held && _wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && _key == key; }
        public static int touchCount { get { return _held || _wasHeld ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) { throw new ArgumentException("Index out of bounds."); }
            TouchPhase phase = !_wasHeld ? TouchPhase.Began : !_held ? TouchPhase.Ended : TouchPhase.Moved;
            return new Touch { fingerId = 0, position = _position, phase = phase };
        }

        /// <summary>The host's finger: press, move and release at a screen point, each for the next frame.</summary>
        public static void Press(Vector3 screen) { _position = screen; _pressRequest = true; }
        public static void Move(Vector3 screen) { _position = screen; }
        public static void Release() { _releaseRequest = true; }
        public static void PressKey(KeyCode key) { _keyRequest = key; }

        internal static void BeginFrame()
        {
            _wasHeld = _held;
            if (_pressRequest) { _held = true; _pressRequest = false; }
            else if (_releaseRequest) { _held = false; _releaseRequest = false; }
            _key = _keyRequest;
            _keyRequest = KeyCode.None;
        }
        internal static void Reset()
        {
            _held = _wasHeld = _pressRequest = _releaseRequest = false;
            _key = _keyRequest = KeyCode.None;
            _mouseTarget = null;
            Physics2D.Reset();
        }

        internal static void MouseMessages()
        {
            Camera cam = Camera.main;
            if (cam == null) { return; }
            Vector2 world = cam.ScreenToWorldPoint(_position);
            if (GetMouseButtonDown(0))
            {
                _mouseTarget = Physics2D.ColliderAt(world);
                if (_mouseTarget) { Engine.SendTo(_mouseTarget.gameObject, "OnMouseDown"); }
            }
            else if (_held && _mouseTarget)
            {
                Engine.SendTo(_mouseTarget.gameObject, "OnMouseDrag");
            }
            else if (GetMouseButtonUp(0) && _mouseTarget)
            {
                Collider2D target = _mouseTarget;
                _mouseTarget = null;
                Engine.SendTo(target.gameObject, "OnMouseUp");
                if (target && target.Live && target.Contains(world)) { Engine.SendTo(target.gameObject, "OnMouseUpAsButton"); }
            }
        }
    }
}

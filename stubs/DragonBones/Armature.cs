// Stand-in for DragonBones' Unity runtime (DragonBones.UnityArmatureComponent, Animation,
// AnimationState, EventObject, ListenerDelegate): no bones are drawn; an armature only knows its
// animations' names and lengths (filled by the scene builder through SetAnimation) and times them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";
    }

    public class AnimationState
    {
        public string name;
        public float totalTime;
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        // The table is serialized so Instantiate copies it; the playing state and listeners are not.
        [SerializeField] private List<string> _animationNames = new List<string>();
        [SerializeField] private List<float> _animationLengths = new List<float>();
        private Animation _animation;
        private readonly List<KeyValuePair<string, ListenerDelegate<EventObject>>> _listeners = new List<KeyValuePair<string, ListenerDelegate<EventObject>>>();

        [SerializeField] private int _sortingOrder;

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }

        public Animation animation
        {
            get
            {
                if (_animation == null)
                {
                    _animation = new Animation(this);
                }
                return _animation;
            }
        }

        /// <summary>For the scene builder: adds (or changes) an animation and its length in seconds.</summary>
        public void SetAnimation(string name, float seconds)
        {
            int i = _animationNames.IndexOf(name);
            if (i < 0)
            {
                _animationNames.Add(name);
                _animationLengths.Add(seconds);
            }
            else
            {
                _animationLengths[i] = seconds;
            }
        }

        internal List<string> AnimationNames { get { return _animationNames; } }

        internal float LengthOf(string name)
        {
            int i = _animationNames.IndexOf(name);
            return i < 0 ? 1f : _animationLengths[i];
        }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            _listeners.Add(new KeyValuePair<string, ListenerDelegate<EventObject>>(type, listener));
        }

        /// <summary>Removes the latest matching registration, as a delegate's -= would.</summary>
        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            for (int i = _listeners.Count - 1; i >= 0; i--)
            {
                if (_listeners[i].Key == type && _listeners[i].Value == listener)
                {
                    _listeners.RemoveAt(i);
                    return;
                }
            }
        }

        internal void Dispatch(string type)
        {
            EventObject e = new EventObject();
            foreach (KeyValuePair<string, ListenerDelegate<EventObject>> entry in _listeners.ToArray())
            {
                if (entry.Key != type)
                {
                    continue;
                }
                try
                {
                    entry.Value(type, e);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }
}

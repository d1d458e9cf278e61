using System;
using System.Collections.Generic;
using UnityEngine;

namespace Observer
{
    /// <summary>
    /// Hands each posted event to its callbacks in the order they were registered. It lives on an
    /// object of the scene, so a scene load drops the old scene's listeners and the next use makes a
    /// new dispatcher.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private static EventDispatcher _instance;

        private Dictionary<EventID, List<Action<object, object>>> _listeners = new Dictionary<EventID, List<Action<object, object>>>();

        public static EventDispatcher Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                }
                return _instance;
            }
        }

        public void RegisterListener(EventID id, Action<object, object> callback)
        {
            if (!_listeners.ContainsKey(id)) {
                _listeners[id] = new List<Action<object, object>>();
            }
            _listeners[id].Add(callback);
        }

        public void PostEvent(EventID id, object sender, object param)
        {
            if (_listeners.ContainsKey(id)) {
                foreach (Action<object, object> callback in _listeners[id].ToArray()) {
                    callback(sender, param);
                }
            }
        }
    }

    public static class EventDispatcherExtension
    {
        public static void RegisterListener(this MonoBehaviour listener, EventID id, Action<object, object> callback)
        {
            EventDispatcher.Instance.RegisterListener(id, callback);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID id, object param = null)
        {
            EventDispatcher.Instance.PostEvent(id, sender, param);
        }
    }
}

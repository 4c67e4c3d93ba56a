using System;
using System.Collections.Generic;

namespace Commons
{
    /// <summary>
    /// Listeners kept per key. Notifying goes over a copy of the key's list, so a listener may
    /// remove itself (or add others) while being called.
    /// </summary>
    public class ListenerMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<Action<TValue>>> listeners = new Dictionary<TKey, List<Action<TValue>>>();

        public void AddListener(TKey key, Action<TValue> listener)
        {
            if (!listeners.TryGetValue(key, out var list))
            {
                list = new List<Action<TValue>>();
                listeners[key] = list;
            }
            list.Add(listener);
        }

        public void RemoveListener(TKey key, Action<TValue> listener)
        {
            if (listeners.TryGetValue(key, out var list))
            {
                list.Remove(listener);
            }
        }

        public void NotifyListeners(TKey key, TValue value)
        {
            if (listeners.TryGetValue(key, out var list))
            {
                foreach (var listener in list.ToArray())
                {
                    listener(value);
                }
            }
        }
    }
}

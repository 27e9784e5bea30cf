/*
 * Queues named events and dispatches them from Unity's Update: TriggerEvent enqueues a key and
 * argument under a lock, and each Update drains the queue, calling the handlers registered for
 * that key in registration order. Handlers are kept in a dictionary of lists keyed by event name,
 * and Awake publishes the most recent instance for GetIntance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 触发事件的管理类（非线程安全）
public class EventManager : MonoBehaviour
{
    private static EventManager _instance = null;

    private struct EventTriggerParam
    {
        public string key;
        public object arg;
    }

    public delegate void EventHandler(object arg);

    private Dictionary<string, List<EventHandler>> _mapHandleList = new Dictionary<string, List<EventHandler>>();
    private Queue<EventTriggerParam> _queueEventTrigger = new Queue<EventTriggerParam>();
    /// <summary>
    /// Guards the trigger queue, and also handler removal so that a removal cannot overlap a
    /// dispatch.
    /// </summary>
    private System.Object _lockEventTrigger = new System.Object();

    public static EventManager GetIntance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// A key's list is created on its first registration; the same handler added twice is kept
    /// twice and runs twice per event.
    /// </summary>
    public void RegisterEvent(string key, EventHandler eventHandler)
    {
        List<EventHandler> lisHandler;
        if (!_mapHandleList.TryGetValue(key, out lisHandler))
        {
            lisHandler = new List<EventHandler>();
            _mapHandleList.Add(key, lisHandler);
        }

        lisHandler.Add(eventHandler);
    }

    public void UnregisterEvent(string key, EventHandler eventHandler)
    {
        List<EventHandler> lisHandler;
        if (!_mapHandleList.TryGetValue(key, out lisHandler))
        {
            return;
        }

        if (lisHandler.Count == 0)
        {
            return;
        }

        lock (_lockEventTrigger)
        {
            // Walks backward so RemoveAt does not shift entries not yet visited, which removes
            // every copy of a handler that compares equal.
            for (int i = lisHandler.Count - 1; i >= 0; i--)
            {
                if (lisHandler[i] == eventHandler)
                {
                    lisHandler.RemoveAt(i);
                }
            }
        }
    }

    public void TriggerEvent(string key, object param)
    {
        EventTriggerParam eventTrigger = new EventTriggerParam();
        eventTrigger.key = key;
        eventTrigger.arg = param;

        lock (_lockEventTrigger)
        {
            _queueEventTrigger.Enqueue(eventTrigger);
        }
    }

    void Update()
    {
        lock (_lockEventTrigger)
        {
            // Monitor locks are reentrant, so a handler that calls TriggerEvent here adds to this
            // same queue, and that event is dispatched in the same frame.
            while (_queueEventTrigger.Count > 0)
            {
                EventTriggerParam eventTrigger = _queueEventTrigger.Dequeue();
                List<EventHandler> lisHandler;
                if (_mapHandleList.TryGetValue(eventTrigger.key, out lisHandler))
                {
                    // Iterates a copy so handlers can unregister during dispatch; events whose key
                    // has no list are dropped silently.
                    foreach (EventHandler handler in lisHandler.ToArray())
                    {
                        handler(eventTrigger.arg);
                    }
                }
            }
        }
    }
}

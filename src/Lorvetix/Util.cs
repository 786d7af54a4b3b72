/*
 * Small helpers for counting an enum's values and for adding or removing EventTrigger callbacks by
 * event type. The trigger methods are extension methods, so they can be called on a null
 * reference; they log that case as an error and return.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvetix
{
    public static class Util
    {
        public static int EnumLength<T>()
        {
            // Counts every declared value, so an enum numbered 0..n-1 gives n. For example,
            // Setting gives 2.
            return Enum.GetValues(typeof(T)).Length; 
        }

        public static void AddListener(this EventTrigger trigger, 
            EventTriggerType triggerType, UnityEngine.Events.UnityAction<BaseEventData> callback)
        {
            if (trigger == null)
            {
                Debug.LogError("EventTrigger is NULL.");
                return;
            }

            // Each call adds a new entry even when one already exists for the same event type, so
            // two calls for PointerClick leave two entries.
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = triggerType;
            entry.callback.AddListener(callback);
            trigger.triggers.Add(entry);
        }

        public static void RemoveListener(this EventTrigger trigger, 
            EventTriggerType triggerType, UnityEngine.Events.UnityAction<BaseEventData> callback)
        {
            if (trigger == null)
            {
                Debug.LogError("EventTrigger is NULL.");
                return;
            }

            // Find returns only the first entry for this event type, so callbacks held by later
            // entries of the same type stay attached. When no entry matches, nothing happens.
            var entry = trigger.triggers.Find(e => e.eventID == triggerType);
            entry?.callback.RemoveListener(callback);
        }

        public static void RemoveAllListeners(this EventTrigger trigger,
            EventTriggerType triggerType)
        {
            if (trigger == null)
            {
                Debug.LogError("EventTrigger is NULL.");
                return;
            }

            // As in RemoveListener, only the first matching entry is cleared.
            var entry = trigger.triggers.Find(e => e.eventID == triggerType);
            entry?.callback.RemoveAllListeners();
        }
    }
}

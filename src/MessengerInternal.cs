/*
 * Keeps one list of delegates per event name: AddListener creates the list on first use and
 * appends to it, RemoveListener drops a matching delegate, GetInvocationList returns the ones of
 * type T, and OnBroadcasting throws when REQUIRE_LISTENER is asked for and nothing is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class MessengerInternal
{
    public const MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

    static readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Delegate handler)
    {
        List<Delegate> listeners;
        if (!eventTable.TryGetValue(eventType, out listeners))
        {
            listeners = new List<Delegate>();
            eventTable.Add(eventType, listeners);
        }
        listeners.Add(handler);
    }

    public static void RemoveListener(string eventType, Delegate handler)
    {
        List<Delegate> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            // An emptied list stays in the table, and List.Remove drops only the first equal
            // delegate, so a handler added twice needs two removals.
            listeners.Remove(handler);
        }
    }

    public static T[] GetInvocationList<T>(string eventType)
    {
        List<Delegate> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            // Delegates of any other type stored under this name are left out.
            return listeners.OfType<T>().ToArray();
        }
        return new T[0];
    }

    public static void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && GetInvocationList<Delegate>(eventType).Length == 0)
        {
            throw new InvalidOperationException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }
}

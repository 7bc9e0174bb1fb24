/*
 * Event helpers for three-argument events. AddListener and RemoveListener pass Action<T,U,V> or
 * Func<T,U,V,TReturn> handlers to MessengerInternal under a string event type. Every Broadcast
 * first reports the event and mode to MessengerInternal.OnBroadcasting. It then takes the
 * invocation list for the delegate type it will call and invokes each entry with arg1, arg2 and
 * arg3. Overloads without a mode use MessengerInternal.DEFAULT_MODE.
 */
using System;
using System.Linq;

public static class Messenger<T, U, V>
{
    public static void AddListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, arg2, arg3, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Action<T, U, V>>(eventType);
        foreach (var d in delegates)
        {
            d(arg1, arg2, arg3);
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Func<T, U, V, TReturn>>(eventType);

        // The lazy Select interleaves calls: listener one runs, returnCall gets its result, then
        // listener two runs, and so on. Three listeners mean three returnCall calls.
        foreach (var d in delegates.Select(del => del(arg1, arg2, arg3)))
        {
            returnCall(d);
        }
    }
}

/*
 * Event helpers for one-argument events. AddListener and RemoveListener pass Action<T> or
 * Func<T,TReturn> handlers to MessengerInternal under a string event type. Broadcast first passes
 * the event and mode to MessengerInternal.OnBroadcasting. It then fetches the listeners as the
 * delegate type it is about to call and invokes each with arg1. Overloads without a mode use
 * MessengerInternal.DEFAULT_MODE.
 */
using System;
using System.Linq;

public static class Messenger<T>
{
    public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Broadcast(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        Action<T>[] delegates = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        foreach (var d in delegates)
        {
            d(arg1);
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var delegates = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);

        // Select is lazy, so each listener runs and its result reaches returnCall before the next
        // listener is called. Listeners returning 2 then 7 produce returnCall(2), then
        // returnCall(7).
        foreach (var d in delegates.Select(del => del(arg1)))
        {
            returnCall(d);
        }
    }
}

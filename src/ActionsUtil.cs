/*
 * Null-tolerant helpers for Action delegates. The TryCall overloads invoke a delegate with zero to
 * four arguments only when it is non-null, so an event with no subscribers needs no null check at
 * the call site. The UnsubscribeAll overloads walk the delegate's invocation list and subtract
 * each handler from the callback parameter.
 */
using System;

public static class ActionsUtil
{
    /// <summary>
    /// A null delegate is a silent no-op; every TryCall overload below uses this same check.
    /// </summary>
    public static void TryCall(this Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The callback must be non-null, because GetInvocationList is called on it directly, unlike
    /// the null check in TryCall.
    /// </summary>
    public static void UnsubscribeAll(this Action callback)
    {
        foreach (var handler in callback.GetInvocationList())
            callback -= (Action)handler;
    }
    
    public static void TryCall<T>(this Action<T> callback, T param1)
    {
        if (callback != null)
        {
            callback(param1);
        }
    }
    
    public static void TryCall<T1, T2>(this Action<T1, T2> callback, T1 param1, T2 param2)
    {
        if (callback != null)
        {
            callback(param1, param2);
        }
    }
    
    public static void TryCall<T1, T2, T3>(this Action<T1, T2, T3> callback, T1 param1, T2 param2, T3 param3)
    {
        if (callback != null)
        {
            callback(param1, param2, param3);
        }
    }
    
    public static void TryCall<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> callback, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (callback != null)
        {
            callback(param1, param2, param3, param4);
        }
    }
    
    public static void UnsubscribeAll<T>(this Action<T> callback)
    {
        foreach (var handler in callback.GetInvocationList())
            callback -= (Action<T>)handler;
    }
}

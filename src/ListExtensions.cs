using System;
using System.Collections.Generic;

/// <summary>
/// Search helpers on lists.
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// The item with the smallest key (the first of equal ones), or default for an empty list.
    /// </summary>
    public static T FindMin<T>(this List<T> list, Func<T, float> key)
    {
        T best = default(T);
        float bestKey = float.MaxValue;
        for (int i = 0; i < list.Count; i++)
        {
            float value = key(list[i]);
            if (i == 0 || value < bestKey)
            {
                best = list[i];
                bestKey = value;
            }
        }
        return best;
    }
}

using UnityEngine;

/// <summary>
/// GetComponent that tolerates a missing or destroyed owner: it gives null instead of throwing, and a destroyed
/// component as a plain null. Called as a static and as an extension on GameObject and Component.
/// </summary>
public static class SafeGetComponent
{
    public static T GetComponentSafe<T>(this GameObject gameObject) where T : class
    {
        if (gameObject == null)
        {
            return null;
        }
        var component = gameObject.GetComponent<T>();
        return component as Object ? component : null;
    }

    public static T GetComponentSafe<T>(this Component component) where T : class
    {
        return component == null ? null : component.gameObject.GetComponentSafe<T>();
    }
}

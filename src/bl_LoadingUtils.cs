using UnityEngine;

public static class bl_LoadingUtils
{
    /// <summary>
    /// Get a loading instance in the scene by its ID
    /// </summary>
    public static bl_LoadingEffect GetLoading(int id)
    {
        bl_LoadingEffect[] loadings = Object.FindObjectsOfType<bl_LoadingEffect>();
        foreach(bl_LoadingEffect loading in loadings)
        {
            // The first match wins. Inactive objects are not searched.
            if (loading.ID == id) return loading;
        }
        // If nothing matches, this warns and returns null.
        Debug.LogWarning(string.Format("Loading with ID: {0} doesn't exist in this scene.", id));
        return null;
    }
}

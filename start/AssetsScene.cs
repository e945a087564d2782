// Remote assets and the web portal in the scene table: the menu's asset manager (it reads the bundle index), the store
// page button on the main panel, and the SocialNetwork prefab (created by its first reader) with its portal API.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void RemoteAssetsScene(Transform canvas)
    {
        Add("AssetBundleManager", null, typeof(AssetBundleManager));
        Add("Store", canvas.Find("MainPanel"), typeof(RectTransform), typeof(Image), typeof(OpenStorePage));
    }

    private static void RegisterPortal()
    {
        Engine.RegisterPrefab("SocialNetwork", () =>
        {
            var network = Add("SocialNetwork", null, typeof(SocialNetwork));
            Add("Portal", network.transform, typeof(SocialAPI));
            return network;
        });
    }
}

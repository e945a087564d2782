/*
 * Downloads one named asset, texture bundle or icon with the legacy WWW class, hands the result to
 * every registered callback, then removes itself. Each load coroutine adds its request's handler
 * to onLoadComplete, reuses a download already in flight, stores the result in
 * AssetBundleManager.loadedObjects, and calls Kill on both success and error. Kill frees the
 * download, drops the loader from AssetBundleManager.loaders and destroys the component. Because
 * of that removal, the next request for the same name gets a fresh loader, which skips the
 * download when the cache already holds the object.
 */
using System;
using System.Collections;
using UnityEngine;

public class AssetLoader : MonoBehaviour
{
	private string resourceName;
	private Action<UnityEngine.Object> onLoadComplete;
	private WWW www;
	public static bool isAssetLoaderDebug = false;

	public static bool isEnableAssetCaching = true;

	public IEnumerator LoadIconFromWWW(IconToLoad texture)
	{

		resourceName = texture.name;
		onLoadComplete += texture.OnTextureLoaded;

		if (!AssetBundleManager.loadedObjects.ContainsKey(texture.name))
		{
			if (www == null)
			{
				www = new WWW(AssetBundleManager.url + "icons/"+ texture.name +".png");
			}
			yield return www;
			if (www == null)
				yield return false;
			// A failed download is not cached: the handlers get null, and a later request downloads again.
			if(www.error != null)
			{
				onLoadComplete.TryCall(null);
				Kill();
				yield break;
			}
			AssetBundleManager.loadedObjects[texture.name] = www.texture;
		}

		Texture loadedTexture = AssetBundleManager.loadedObjects[texture.name] as Texture;

		onLoadComplete.TryCall(loadedTexture);
		Kill();
	}

	public IEnumerator LoadTextureFromWWW(TextureToLoad texture)
	{
		resourceName = texture.name;

		onLoadComplete += texture.textureHandler;

		if (!AssetBundleManager.loadedObjects.ContainsKey(texture.name))
		{
			// A second coroutine on the same loader finds www already set and waits on that same
			// download instead of starting another.
			if (www == null)
			{
				// Texture bundles always use cache version 1, while LoadElementFromBundle takes
				// the version from the index.
				if (isEnableAssetCaching)
					www = WWW.LoadFromCacheOrDownload(AssetBundleManager.url + "textures/" + texture.name + ".unity3d", 1);
				else
					www = new WWW(AssetBundleManager.url + "textures/" + texture.name + ".unity3d");
			}
			yield return www;
			if (www == null)
				yield return false;
			if (www.error != null)
			{
				onLoadComplete.TryCall(null);
				Kill();
				yield break;
			}
			AssetBundleManager.loadedObjects[texture.name] = www.assetBundle;
		}

		AssetBundle assetBundle = AssetBundleManager.loadedObjects[texture.name] as AssetBundle;
		if ((onLoadComplete != null) && (texture.textureHandler != null) && (texture.textureHandler.Target != null))
			onLoadComplete.TryCall(assetBundle.LoadAsset(texture.name));

		Kill();
	}

	public IEnumerator LoadElementFromBundle(AssetBundleElementToLoad element)
	{
		resourceName = element.name;
		onLoadComplete += element.handler;

		string elName = element.name;

		if (!AssetBundleManager.loadedObjects.ContainsKey(elName))
		{
			int assetVersion = 0;
			// Found by matching each index entry's bundle name against the requested name; with no
			// match the version stays 0.
			BundleElement bundleElem = GetBundleElementByName(elName);
			if (bundleElem != null)
			{
				assetVersion = bundleElem.GetVersion();
			}
			if (www == null)
			{
				if (isEnableAssetCaching)
					www = WWW.LoadFromCacheOrDownload(AssetBundleManager.url + elName, assetVersion);
				else
					www = new WWW(AssetBundleManager.url + elName);
			}
			yield return www;
			if(www == null)
				yield return false;
			if (www.error != null)
			{
				onLoadComplete.TryCall(null);
				Kill();
				yield break;
			}
			AssetBundleManager.loadedObjects[elName] = www.assetBundle;
		}

		AssetBundle assetBundle = AssetBundleManager.loadedObjects[elName] as AssetBundle;
		// The asset inside the bundle is named without the extension, so a request for
		// tank.unity3d loads the asset tank.
		onLoadComplete(assetBundle.LoadAsset(elName.Replace(".unity3d", string.Empty)));
		Kill();
	}

	private BundleElement GetBundleElementByName(string name)
	{
		foreach (BundleElement element in AssetBundleManager.bundleElements)
		{
			Debug.Log(AssetBundleManager.bundleElements);
			if (element.GetBundle() == name)
				return element;
		}
		return null;
	}

	/// <summary>
	/// Removes one caller's handler. The download is cut short only when no handler remains and a
	/// download object exists.
	/// </summary>
	public void CancelLoad(Action<UnityEngine.Object> onLoadCompleteCallback)
	{
		onLoadComplete -= onLoadCompleteCallback;
		if ((onLoadComplete == null) && (www != null))
		{
			Kill();
		}
	}

	public bool IsLoadingNow()
	{
		return ((www != null) && !www.isDone);
	}

	private void Kill()
	{
		if (www != null)
		{
			www.Dispose();
			www = null;
		}

		AssetBundleManager.loaders.Remove(resourceName);
		// Destroys only this component; the manager's GameObject stays.
		Destroy(this);
	}

	private static void Log(string msg)
	{
		if (isAssetLoaderDebug)
		{
			Debug.Log(msg);
		}
	}
}

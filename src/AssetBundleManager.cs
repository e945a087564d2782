/*
 * Holds the shared state for loading assets from remote bundles and maintains the bundle index
 * stored as XML in Resources/BundleData. LoadAssetElement, LoadTexture and LoadIcon hand each
 * request to one AssetLoader component per name, which stays in the static loaders map until that
 * loader removes itself. Downloaded objects go into the static loadedObjects cache. Start flattens
 * the XML index into bundleElements, which AssetLoader reads for cache versions, and the static
 * onCreate helpers rewrite that index, raising a bundle's version each time it is rewritten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
	public static AssetBundleManager instance;
	public static List<BundleElement> bundleElements = new List<BundleElement>();
	public static Dictionary<string, UnityEngine.Object> loadedObjects = new Dictionary<string, UnityEngine.Object>();
	public static Dictionary<string, AssetLoader> loaders = new Dictionary<string, AssetLoader>();

	/// <summary>
	/// Uses the https prefix whenever SocialNetwork.IsHttps is true, which includes the time before
	/// the URL parameters have been read.
	/// </summary>
	public static string url
	{
		get
		{
			if (SocialNetwork.IsHttps)
				return SecureProtocol + baseUrl;
			else
				return Protocol + baseUrl;
		}
	}
	public static string SecureProtocol = "https://";
	public static string Protocol = "http://";

	public static string baseUrl = "assets.example/bundle/";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A repeat request while that loader exists returns the existing loader and starts nothing, so
	/// only the handler of the request that created the loader is registered.
	/// </summary>
	public AssetLoader LoadAssetElement(AssetBundleElementToLoad element)
	{
		AssetDebugLog("LoadAssetElement has been invoked");
		AssetLoader loader;

		if (!loaders.ContainsKey(element.name))
		{
			loader = gameObject.AddComponent<AssetLoader>();
			loaders.Add(element.name, loader);
			loader.StartCoroutine(loader.LoadElementFromBundle(element));
		}
		else
		{
			loader = loaders[element.name];
		}

		return loader;
	}

	/// <summary>
	/// Unlike LoadAssetElement, this starts a coroutine even on an existing loader; that coroutine
	/// adds the new handler and waits on the download the loader already has in progress.
	/// </summary>
	public AssetLoader LoadTexture(TextureToLoad texture)
	{
		AssetDebugLog("LoadAssetElement has been invoked");

		AssetLoader loader;
		if (!loaders.ContainsKey(texture.name))
		{
			loader = gameObject.AddComponent<AssetLoader>();
			loaders.Add(texture.name, loader);
		}
		else
		{
			loader = loaders[texture.name];
		}
		loader.StartCoroutine(loader.LoadTextureFromWWW(texture));
		return loader;
	}

	public AssetLoader LoadIcon(IconToLoad icon)
	{
		AssetDebugLog("LoadAssetElement has been invoked");

		AssetLoader loader;
		if (!loaders.ContainsKey(icon.name))
		{
			loader = gameObject.AddComponent<AssetLoader>();
			loaders.Add(icon.name, loader);
		}
		else
		{
			loader = loaders[icon.name];
		}
		loader.StartCoroutine(loader.LoadIconFromWWW(icon));
		return loader;
	}
	static string xmlSource = string.Empty;

	/// <summary>
	/// Hashtable.Add throws ArgumentException on a repeated key, so when two selected objects share
	/// a name only the first is added and the later one is logged and skipped. All accepted objects
	/// go under one node named bundleName.
	/// </summary>
	public static void onCreateNewBundle(UnityEngine.Object[] elements, string bundleName)
	{
        if (elements.Length < 1) {
            Debug.LogError("0 objects selected");
            return;
        }

        Hashtable bundle = new Hashtable();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(GetXmlSource());

        foreach (UnityEngine.Object selectedObject in elements) {
            try
            {
                AssetBundleManager.print("Adding " + selectedObject.name + " in " + bundleName);
                bundle.Add(selectedObject.name, bundleName);
            }
            catch (ArgumentException) {
                AssetBundleManager.print("Failed to add " + selectedObject.name + " in " + bundleName);
            }
        }

        SaveBundleInfo(xmlDoc, bundle, bundleName);
	}

    /// <summary>
    /// Each object gets its own node, named after the object plus .unity3d, and is saved right
    /// away. Clearing the table keeps earlier objects out of later nodes.
    /// </summary>
    public static void onCreateBundlePerObject(UnityEngine.Object[] elements)
    {
        if (elements.Length < 1) {
            Debug.LogError("0 objects selected");
            return;
        }

        Hashtable bundle = new Hashtable();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(GetXmlSource());

        foreach (UnityEngine.Object selectedObject in elements)
        {
            try
            {
                AssetBundleManager.print("Adding " + selectedObject.name);
                bundle.Add(selectedObject.name, selectedObject.name + ".unity3d");
                SaveBundleInfo(xmlDoc, bundle, selectedObject.name + ".unity3d");
                bundle.Clear();
            }
            catch (ArgumentException)
            {
                AssetBundleManager.print("Failed to add " + selectedObject.name);
            }
        }
    }

	/// <summary>
	/// Replaces the node for bundleName with a new node holding one empty child per table key. The
	/// version is the old one plus one, so version="3" becomes 4. A new bundle, or an old node
	/// without the attribute, starts at 0. The file written is the Resources asset that
	/// GetXmlSource reads.
	/// </summary>
	public static void SaveBundleInfo(XmlDocument xmlDoc, Hashtable bundle, string bundleName)
	{
		XmlElement root = xmlDoc.DocumentElement;
		XmlNode bundleData = root.SelectSingleNode(bundleName);
		int version = 0;
		if (bundleData != null)
		{
			AssetBundleManager.print("Deleting node");
			XmlAttribute versionTag = bundleData.Attributes["version"];
			if (versionTag == null)
			{
				AssetBundleManager.print("Can't find version in " + bundleName);
			}
			else
			{
				version = int.Parse(versionTag.Value) + 1;
			}

			root.RemoveChild(bundleData);
		}
		else
		{
			AssetBundleManager.print("There is no node " + bundleName);
		}
		bundleData = xmlDoc.CreateNode(XmlNodeType.Element, bundleName, null);
		foreach (DictionaryEntry entry in bundle)
		{
			XmlElement element = xmlDoc.CreateElement(entry.Key.ToString());
			bundleData.AppendChild(element);
		}
		XmlAttribute newAttribute = xmlDoc.CreateAttribute("version");
		newAttribute.Value = version.ToString();
		bundleData.Attributes.Append(newAttribute);
		root.AppendChild(bundleData);
        xmlDoc.Save(Application.dataPath + "/Resources/BundleData.xml");
	}

	void Start()
	{
		// Cleared first because the list is static and would otherwise keep entries from an
		// earlier Start.
		bundleElements.Clear();
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(GetXmlSource());
		XmlElement root = xmlDoc.DocumentElement;
		XmlNodeList bundles = root.ChildNodes;
		foreach (XmlNode bundle in bundles)
		{
			XmlNodeList elements = bundle.ChildNodes;
			XmlAttribute versionTag = bundle.Attributes["version"];
			int version = 0;
			if (versionTag == null)
			{
				AssetBundleManager.print("Can't find version");
			}
			else
			{
				version = int.Parse(versionTag.Value);
			}
			foreach (XmlNode elementNode in elements)
			{
				// One entry per child element, tagged with its parent node's name as the bundle:
				// <tank.unity3d version="2"><Tank/></tank.unity3d> yields (Tank, tank.unity3d, 2).
				bundleElements.Add(new BundleElement(elementNode.Name, bundle.Name, version));
			}
		}
	}

	/// <summary>
	/// The bundle index that the editor helpers write to Resources/BundleData.xml.
	/// </summary>
	static string GetXmlSource()
	{
		return Resources.Load<TextAsset>("BundleData").text;
	}

	/// <summary>
	/// The body is empty, so every AssetDebugLog call prints nothing.
	/// </summary>
	public static void AssetDebugLog(string msg)
	{
	}
}

/// <summary>
/// Read-only record of one index entry, which AssetLoader looks up by its bundle name.
/// </summary>
public class BundleElement
{

	string name;
	string bundle;
	int version;

	public BundleElement(string newName, string bundleName, int bundleVersion)
	{
		name = newName;
		bundle = bundleName;
		version = bundleVersion;
	}

	public string GetName()
	{
		return name;
	}

	public string GetBundle()
	{
		return bundle;
	}

	public int GetVersion()
	{
		return version;
	}
}

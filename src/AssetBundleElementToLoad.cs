/*
 * Request for one bundled asset: its name, plus the callback that receives the loaded object or
 * null.
 */
using System;
using UnityEngine;

public class AssetBundleElementToLoad {

    public Action<UnityEngine.Object> handler;
    public String name;

	public AssetBundleElementToLoad(String newName, Action<UnityEngine.Object> completeHandler) {
        handler = completeHandler;
        name = newName;
    }
}

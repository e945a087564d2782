/*
 * Names a texture bundle and the handler that AssetLoader calls with its same-named asset.
 */
using System;
using UnityEngine;

public class TextureToLoad
{
	public Action<UnityEngine.Object> textureHandler;
	public string name;

	public TextureToLoad(string newName, Action<UnityEngine.Object> completeHandler)
	{
		name = newName;
		textureHandler = completeHandler;
	}
}

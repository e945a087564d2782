/*
 * Carries one icon request. AssetLoader downloads the PNG by name and, through OnTextureLoaded,
 * stores the texture and passes this request to its IconHandler.
 */
using System;
using UnityEngine;

public class IconToLoad
{
	public IconHandler iconHandler;
	public string name;
	public GameObject parent;
	public Texture loadedTexture;
	public Color color = new Color(1, 1, 1, 1);

	public IconToLoad(string newName, GameObject newParent, IconHandler handler)
	{
		name = newName;
		iconHandler = handler;
		parent = newParent;
	}

	public IconToLoad(string newName, IconHandler handler)
	{
		name = newName;
		iconHandler = handler;
	}

	public IconToLoad(string newName, GameObject newParent, IconHandler handler, Color newColor)
	{
		name = newName;
		iconHandler = handler;
		parent = newParent;
		color = newColor;
		// Only this constructor forces the given colour to be opaque; the constructor taking a
		// texture keeps its alpha.
		color.a = 1;
	}
	public IconToLoad(string newName, GameObject newParent, Color newColor, Texture texture)
	{
		name = newName;
		parent = newParent;
		color = newColor;
		loadedTexture = texture;
	}

	public void OnTextureLoaded(UnityEngine.Object texture)
	{
		// A null or non-texture object leaves loadedTexture null, and the handler still runs.
		loadedTexture = texture as Texture;
		if (iconHandler != null)
			iconHandler(this);
	}

}

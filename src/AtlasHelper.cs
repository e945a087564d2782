using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Inspector-set atlas settings; the class has no behaviour of its own.
/// </summary>
public class AtlasHelper : MonoBehaviour
{
    public Shader customShader;

	/// <summary>
	/// Источник спрайтов.
	/// </summary>
	public List<Texture2D> sprites;

	/// <summary>
	/// Добавление отступа.
	/// </summary>
	public int padding = 2;

	/// <summary>
	/// Размер атласа.
	/// </summary>
	public int maxSize = 2048;
}

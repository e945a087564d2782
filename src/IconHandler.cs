/// <summary>
/// Receives an icon request once its texture has loaded; the icon's loadedTexture is null when the download failed.
/// </summary>
public delegate void IconHandler(IconToLoad icon);

/*
 * Serializable social profile data: id, names, photo URL and a loaded photo texture.
 */
using System;
using UnityEngine;

[Serializable]
public class UserSocialProfile
{

	public string uid = "000";
	public string first_name = "$";
	public string last_name = "$";
	public string photo_url;

	public Texture2D photo;
}

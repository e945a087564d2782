// Stand-in for UnityEngine.SystemInfo, WWW and AssetBundle: facts about this machine; no network, so downloads fail at once.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        // Shader model 5.0, as a desktop GPU reports it.
        public static int graphicsShaderLevel
        {
            get { return 50; }
        }

        // A stable id for this machine: the SHA-1 of its name, in lowercase hex.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceUniqueIdentifier == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    _deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _deviceUniqueIdentifier;
            }
        }
    }

    public class WWW : IDisposable
    {
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone
        {
            get { return true; }
        }

        public string error
        {
            get { return "no network in the stand-in"; }
        }

        // A new blank texture on each read, as the engine makes one per read.
        public Texture2D texture
        {
            get { return new Texture2D(); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null)
                {
                    _assetBundle = new AssetBundle();
                }
                return _assetBundle;
            }
        }

        // Decodes %XX escapes and '+' as a space.
        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        public void Dispose()
        {
        }
    }

    // An empty bundle: it holds no assets.
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name)
        {
            return null;
        }
    }
}

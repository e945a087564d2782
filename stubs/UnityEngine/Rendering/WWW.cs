// Stand-in for UnityEngine.WWW and AssetBundle: downloads over HTTP for real (a frame that waits on the request holds
// until the answer, at most 10 s); LoadFromCacheOrDownload keeps each url's file at its version under the data folder's
// AssetCache. texture decodes a PNG (8-bit RGB or RGBA). A bundle is a zip of assets: a .png entry is a Texture2D, any
// other a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly Task<byte[]> _download;
        private AssetBundle _assetBundle;

        public WWW(string url) : this(url, null)
        {
        }

        private WWW(string url, string cacheFile)
        {
            _download = Task.Run(() => Fetch(url, cacheFile));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return new WWW(url, Path.Combine(Application.persistentDataPath, "AssetCache", key + "." + version));
        }

        // A cached file at this version is read back; a download replaces the url's other versions.
        private static async Task<byte[]> Fetch(string url, string cacheFile)
        {
            if (cacheFile != null && File.Exists(cacheFile))
            {
                return File.ReadAllBytes(cacheFile);
            }
            using (HttpResponseMessage response = await _client.GetAsync(url))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                if (cacheFile != null)
                {
                    string folder = Path.GetDirectoryName(cacheFile);
                    Directory.CreateDirectory(folder);
                    foreach (string old in Directory.GetFiles(folder, Path.GetFileNameWithoutExtension(cacheFile) + ".*"))
                    {
                        File.Delete(old);
                    }
                    File.WriteAllBytes(cacheFile, bytes);
                }
                return bytes;
            }
        }

        public override bool keepWaiting
        {
            get
            {
                ((IAsyncResult)_download).AsyncWaitHandle.WaitOne(10000);
                return !_download.IsCompleted;
            }
        }

        public bool isDone
        {
            get { return _download.IsCompleted; }
        }

        public string error
        {
            get { return _download.IsFaulted ? _download.Exception.GetBaseException().Message : null; }
        }

        private byte[] Data
        {
            get { return _download.IsCompletedSuccessfully ? _download.Result : null; }
        }

        // A new texture on each read, as the engine makes one per read; null without data.
        public Texture2D texture
        {
            get { return Data == null ? null : DecodePng(Data); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && Data != null)
                {
                    _assetBundle = new AssetBundle(Data);
                }
                return _assetBundle;
            }
        }

        // Decodes %XX escapes and '+' as a space.
        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        /// <summary>
        /// Unity's Dispose aborts an unfinished request and frees it; here it does nothing, and the
        /// download task runs to its end.
        /// </summary>
        public void Dispose()
        {
        }

        internal static Texture2D DecodePng(byte[] png)
        {
            int width = BigEndian(png, 16), height = BigEndian(png, 20), channels = png[25] == 6 ? 4 : 3;
            MemoryStream compressed = new MemoryStream();
            for (int at = 8; at < png.Length; at += 12 + BigEndian(png, at))
            {
                if (Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT")
                {
                    compressed.Write(png, at + 8, BigEndian(png, at));
                }
            }
            compressed.Position = 0;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream inflate = new ZLibStream(compressed, CompressionMode.Decompress))
            {
                inflate.CopyTo(raw);
            }
            byte[] data = raw.ToArray();
            int stride = width * channels;
            byte[] previous = new byte[stride], line = new byte[stride];
            Texture2D texture = new Texture2D(width, height);
            for (int y = 0; y < height; y++)
            {
                int row = y * (stride + 1);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0, b = previous[i], c = i >= channels ? previous[i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    int predictor = data[row] == 1 ? a : data[row] == 2 ? b : data[row] == 3 ? (a + b) / 2
                        : data[row] == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    line[i] = (byte)(data[row + 1 + i] + predictor);
                }
                // PNG rows run top down, texture rows bottom up.
                for (int x = 0; x < width; x++)
                {
                    int at = x * channels;
                    texture.SetPixel(x, height - 1 - y, new Color(line[at] / 255f, line[at + 1] / 255f, line[at + 2] / 255f, channels == 4 ? line[at + 3] / 255f : 1f));
                }
                byte[] swap = previous;
                previous = line;
                line = swap;
            }
            return texture;
        }

        private static int BigEndian(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }
    }

    public class AssetBundle : Object
    {
        private readonly byte[] _data;
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal AssetBundle(byte[] data)
        {
            _data = data;
        }

        // The entry named name (without its extension), or null; an asset once loaded is the same object each time.
        public Object LoadAsset(string name)
        {
            Object asset;
            if (!_loaded.TryGetValue(name, out asset))
            {
                asset = _loaded[name] = Read(name);
            }
            return asset;
        }

        private Object Read(string name)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(_data)))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => Path.GetFileNameWithoutExtension(e.FullName) == name);
                if (entry == null)
                {
                    return null;
                }
                MemoryStream content = new MemoryStream();
                using (Stream stream = entry.Open())
                {
                    stream.CopyTo(content);
                }
                Object asset = entry.Name.EndsWith(".png") ? WWW.DecodePng(content.ToArray()) : new TextAsset { text = Encoding.UTF8.GetString(content.ToArray()) };
                asset.name = name;
                return asset;
            }
        }
    }
}

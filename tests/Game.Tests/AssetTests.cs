/*
 * Checks remote asset loading: the bundle index read at start, and icons and bundle elements
 * fetched over HTTP, kept in cache and fetched again after a failure. The constructor sets
 * ASSET_HOST_PORT to a free port and restarts so that the new start sees it. It then clears
 * AssetBundleManager's static caches and captures the console, so Requests can count the
 * "[AssetHost] GET" lines for a path. Icon and Element each start a load and run two frames so the
 * callback fires before they return.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Remote assets: the menu's bundle index; icons and bundle elements from the asset host stand-in, cached in memory and on disk.</summary>
    public class AssetTests : GameHost, IDisposable
    {
        /// <summary>
        /// This field is static, so every instance of the class shares the one port chosen when the
        /// type is initialized.
        /// </summary>
        private static readonly int Port = SecondStart.FreePort();
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _console = Console.Out;

        public AssetTests()
        {
            // This process hosts the asset host, on a port of its own, so that the requests are in its log.
            Environment.SetEnvironmentVariable("ASSET_HOST_PORT", Port.ToString());
            // The restart comes after the variable is set, so the new start uses this port.
            Restart();
            // A new process has nothing in memory yet.
            AssetBundleManager.loadedObjects.Clear();
            // Static caches outlive a restart, so they are cleared here; otherwise objects from an
            // earlier test would be served without any request.
            AssetBundleManager.loaders.Clear();
            Console.SetOut(_log);
            Run("frames 3");
        }

        void IDisposable.Dispose()
        {
            Console.SetOut(_console);
            Dispose();
        }

        /// <summary>
        /// This counts whole log lines. The trailing space stops a path from also matching a longer
        /// path that begins with it.
        /// </summary>
        private int Requests(string path) => _log.ToString().Split('\n').Count(l => l.Contains("[AssetHost] GET /" + path + " "));

        private Texture Icon(string name)
        {
            IconToLoad loaded = null;
            AssetBundleManager.instance.LoadIcon(new IconToLoad(name, GameObject.Find("Canvas"), icon => loaded = icon));
            Run("frames 2");
            // If the callback never ran, loaded is still null and this line throws. A failed
            // download still calls back, but with a null texture.
            return loaded.loadedTexture;
        }

        private UnityEngine.Object Element(string name)
        {
            var called = false;
            UnityEngine.Object loaded = null;
            AssetBundleManager.instance.LoadAssetElement(new AssetBundleElementToLoad(name, asset => { called = true; loaded = asset; }));
            Run("frames 2");
            Assert.True(called);
            return loaded;
        }

        [Fact]
        public void TheIndexLoadsAndAnIconAndABundleElementAreDownloadedOnceAndShown()
        {
            Assert.Contains(AssetBundleManager.bundleElements, e => e.GetName() == "event_background" && e.GetBundle() == "event_background.unity3d" && e.GetVersion() == 1);

            var icon = (Texture2D)Icon("f4u_corsair");
            Assert.Equal((8, 8), (icon.width, icon.height));
            Assert.Equal(0.4f, icon.GetPixelBilinear(0.5f, 0.5f).g, 3);
            var background = (Texture2D)Element("event_background.unity3d");
            Assert.Equal(("event_background", 16, 8), (background.name, background.width, background.height));
            Assert.Equal(0.8f, background.GetPixelBilinear(0.5f, 0.5f).b, 3);

            // Loading a second time must return the very same objects from memory. The request
            // counts of 1 show that neither load went back to the host.
            Assert.Same(icon, Icon("f4u_corsair"));
            Assert.Same(background, Element("event_background.unity3d"));
            Assert.Equal((1, 1), (Requests("icons/f4u_corsair.png"), Requests("event_background.unity3d")));
        }

        [Fact]
        public void AFailedDownloadGivesItsHandlerNothingAndIsTriedAgainLater()
        {
            Assert.Null(Icon("missing"));
            Assert.Null(Icon("missing"));
            // A failed icon is not cached, so each attempt makes a new request: two attempts, two
            // requests.
            Assert.Equal(2, Requests("icons/missing.png"));
            Assert.Null(Element("missing.unity3d"));
            // The texture starts non-null, so the assertion below proves the handler really ran
            // and was given null.
            var texture = new UnityEngine.Object();
            AssetBundleManager.instance.LoadTexture(new TextureToLoad("missing", loaded => texture = loaded));
            Run("frames 2");
            Assert.Null(texture);
            // The failures leave no loader pending.
            Assert.Empty(AssetBundleManager.loaders);
        }

    }
}

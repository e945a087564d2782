using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    /// <summary>The web portal: SocialNetwork reads the page's URL parameters and loads the viewer and friends from the portal stand-in; wall posts; the store page button.</summary>
    public class PortalTests : GameHost
    {
        /// <summary>
        /// Every named private static field is reset: "_apis" to an empty array, value-type fields
        /// to their default (a bool becomes false), and reference fields to null.
        /// </summary>
        public PortalTests()
        {
            // A new process starts without the last test's portal.
            foreach (var name in new[] { "_status", "_apis", "_api", "_instance", "_isUrlParamsIsSet" })
            {
                var field = typeof(SocialNetwork).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
                field.SetValue(null, name == "_apis" ? new SocialAPI[0] : field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            // These collections are cleared in place rather than replaced, because they are
            // exposed as properties.
            foreach (IDictionary kept in new IDictionary[] { SocialNetwork.UrlParams, SocialNetwork.Users, SocialNetwork.Friends, SocialNetwork.FriendsInGame })
            {
                kept.Clear();
            }
            Run("frames 3");
        }

        [Fact]
        public void ThePortalGivesTheViewerAndFriendsTakesAWallPostAndTheStoreButtonOpensTheStorePage()
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                // Asset bundles are expected to come from the local asset host on its assigned
                // port.
                Assert.Equal("http://127.0.0.1:" + AssetHost.AssetHostServer.Port + "/", AssetBundleManager.url);
                Run("frames 3");
                Assert.Equal(SocialNetworkStatus.Initialized, SocialNetwork.Status);
                // The viewer ID and the app URL are compared together as one tuple.
                Assert.Equal(("1", "http://127.0.0.1/app1"), (SocialNetwork.UrlParams["viewer_id"], SocialNetwork.AppUrl));
                Assert.Equal("Anna Sokolova", SocialNetwork.Instance.CurrentUser.firstName + " " + SocialNetwork.Instance.CurrentUser.lastName);
                // The keys are sorted because dictionary order is not part of what is being
                // checked.
                Assert.Equal(new[] { "wp2", "wp3" }, SocialNetwork.Friends.Keys.OrderBy(k => k));
                Assert.Equal(new[] { "wp2" }, SocialNetwork.FriendsInGame.Keys);

                string postId = null;
                // A 3-byte array is posted, which matches the "(3 bytes)" expected in the log.
                SocialNetwork.SaveWallPost(new byte[3], "I won", "http://127.0.0.1/app1", (ok, id) => postId = ok ? id : "failed");
                Assert.Contains("[WebPortal] wall post " + postId + " by 1: I won http://127.0.0.1/app1 with photo.png (3 bytes)", log.ToString());

                Run("click Canvas/MainPanel/Store");
                Assert.Contains("OpenURL: market://details?id=com.lorralio.deepwaters", log.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void AUserIsAskedOfThePortalOnceAndTheUrlParametersAreReadOnce()
        {
            var network = SocialNetwork.Instance;
            Run("frames 3");
            Assert.Equal("Maria", network.GetUser("wp4").firstName);
            // Asking for the same user twice returns the same object, so the portal is asked only
            // once.
            Assert.Same(network.GetUser("wp4"), network.GetUser("wp4"));
            Assert.Null(network.GetUser("wp9"));

            // A second SetUrl is ignored: viewer_id stays "1", and the "https" in the new URL does
            // not make IsHttps true.
            network.SetUrl("https://127.0.0.1/game.html?viewer_id=5");
            Assert.Equal("1", SocialNetwork.UrlParams["viewer_id"]);
            Assert.False(SocialNetwork.IsHttps);
        }
    }
}

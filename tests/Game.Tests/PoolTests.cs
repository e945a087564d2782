using ModernWarplanes.ObjectPool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PoolTests : GameHost
    {
        [Fact]
        public void ClearNullRefsDropsOnlyDestroyedComponents()
        {
            var pool = new Pool<AudioSource>();
            var kept = new GameObject("Kept").AddComponent<AudioSource>();
            var lost = new GameObject("Lost").AddComponent<AudioSource>();
            pool.Add("shot", lost);
            pool.Add("shot", kept);

            Object.Destroy(lost.gameObject);
            Run("frames 1");
            pool.ClearNullRefs();

            Assert.Same(kept, pool.Get("shot"));
            Assert.Null(pool.Get("shot"));
        }
    }
}

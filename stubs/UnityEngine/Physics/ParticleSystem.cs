// Stand-in for UnityEngine.ParticleSystem: draws nothing; keeps whether it plays and how many particles it holds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public float startLifetime { get; set; }
        }

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in Systems(true))
            {
                system.isPlaying = false;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.particleCount = 0;
            }
        }

        public void Emit(EmitParams emitParams, int count)
        {
            // Unlike Unity, this ignores emitParams, and particles never expire. particleCount
            // only goes back to zero through Clear.
            particleCount += count;
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}

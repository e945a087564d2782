/*
 * Checks BB_AudioSys by stepping frames. One-shot sources are pooled, parented to and placed at
 * their emitter, and deactivated once the clip's length has passed. The soundtrack source exists
 * only while music is enabled. A source freed by switching the soundtrack off goes back into the
 * same pool that serves effects.
 */
using Tools.GameSettings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : GameHost
    {
        [Fact]
        public void OneShotPlaysAtItsEmitterAndItsSourceGoesBackToThePoolWhenTheClipEnds()
        {
            Run("frames 1");
            // The clip lasts 0.5 s, and sixteen frames are enough for it to end and for its source
            // to go back to the pool.
            var clip = new AudioClip { name = "Hit", length = 0.5f };
            var first = new GameObject("First").transform;
            var second = new GameObject("Second").transform;
            second.position = new Vector3(10f, 0f, 0f);

            var source = BB_AudioSys.instance.Play(clip, first);
            Assert.True(source.isPlaying);
            Assert.Same(first, source.transform.parent);

            Run("frames 16");
            Assert.False(source.isPlaying);
            Assert.False(source.gameObject.activeSelf);

            var again = BB_AudioSys.instance.Play(clip, second);
            // The pooled source is reused for the next sound and moved under and onto the new
            // emitter at x = 10.
            Assert.Same(source, again);
            Assert.Same(second, again.transform.parent);
            Assert.Equal(second.position, again.transform.position);
            Assert.True(again.isPlaying);
        }

        [Fact]
        public void SoundtrackPlaysOnlyWhileMusicIsOn()
        {
            GameSettings.Settings.MusicEnabled.SetValue(false);
            try
            {
                Run("frames 3");
                Assert.Null(BB_AudioSys.instance._soundTrackCurrent);
            }
            finally
            {
                // Music is switched back on in finally, so a failed assertion does not leave it
                // off for later steps.
                GameSettings.Settings.MusicEnabled.SetValue(true);
            }

            Run("frames 1");
            var track = BB_AudioSys.instance._soundTrackCurrent;
            Assert.NotNull(track);
            Assert.True(track.isPlaying);
            Assert.Equal("Soundtrack", track.clip.name);

            // Forty frames on, the soundtrack is still playing, unlike a one-shot source that is
            // freed when its clip ends.
            Run("frames 40");
            Assert.True(BB_AudioSys.instance._soundTrackCurrent.isPlaying);
        }

        [Fact]
        public void SoundtrackSwitchedOffMidClipLeavesItsReusedSourcePlayingAndStartsAgainWhenSwitchedOn()
        {
            Run("frames 1");
            var audio = BB_AudioSys.instance;
            var track = audio._soundTrackCurrent;
            Run("frames 15");
            // The soundtrack is switched off 15 frames in, and its source goes back to the pool;
            // the next effect takes that same source.
            audio.EnableSoundTrack(false);
            Assert.Null(audio._soundTrackCurrent);

            var effect = audio.Play(new AudioClip { name = "Hit" }, new GameObject("Emitter").transform);
            Assert.Same(track, effect);
            // Twenty frames later the reused source is still active and playing.
            Run("frames 20");
            Assert.True(effect.gameObject.activeSelf);
            Assert.True(effect.isPlaying);

            audio.EnableSoundTrack(true);
            Run("frames 1");
            Assert.True(audio._soundTrackCurrent.isPlaying);
            // Switching the soundtrack on starts it on a different source, not the one the effect
            // now holds.
            Assert.NotSame(effect, audio._soundTrackCurrent);
        }
    }
}

// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: plays nothing; isPlaying ends after the clip's length unless looping.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A blank placeholder clip lasts one second; the host may set another length.
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;
        private float _oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (Time.time < _oneShotEnd)
                {
                    return true;
                }
                return _playing && clip != null && (loop || Time.time < _startTime + Duration(clip));
            }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                _oneShotEnd = Mathf.Max(_oneShotEnd, Time.time + Duration(clip));
            }
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = float.NegativeInfinity;
        }

        private float Duration(AudioClip playedClip)
        {
            return playedClip.length / Mathf.Abs(pitch);
        }

        // As in the engine, a source stops when it or its object is disabled.
        private void OnDisable()
        {
            Stop();
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}

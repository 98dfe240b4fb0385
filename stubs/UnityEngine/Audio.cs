// Stand-in for Unity's audio (Unity engine): nothing is heard. AudioSource stores its settings
// and plays from Play until Stop, or until its clip's length has run when it does not loop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public int samples { get { return (int)(length * frequency); } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float maxDistance { get; set; } = 500f;
        public float time
        {
            get { return !playing ? 0f : paused ? pausedAt : (Time.time - startedAt) * Mathf.Abs(pitch); }
            set { startedAt = Time.time - value / Mathf.Max(Mathf.Abs(pitch), 1e-6f); pausedAt = value; }
        }
        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (!loop && clip != null && time >= clip.length) playing = false;
                return playing;
            }
        }
        void Awake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { playing = true; paused = false; startedAt = Time.time; }
        /// <summary>
        /// The delay is ignored and playback starts at once, whereas Unity first waits that many
        /// samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Does nothing and leaves isPlaying as it was, whereas Unity plays the clip once through
        /// this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { pausedAt = time; paused = true; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}

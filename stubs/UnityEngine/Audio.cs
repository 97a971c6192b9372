// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity engine, not rebuilt): no sound is
// made; a source keeps its state and is playing for its clip's length of (unscaled) time after Play;
// AudioListener.pause stops that clock.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        AudioClip() { }
        /// <summary>Host side: a blank clip of that name and length in seconds.</summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioListener : Behaviour
    {
        /// <summary>Audio time: advances with real frames, stands still while paused.</summary>
        internal static float clock;
        public static bool pause { get; set; }
        internal static void Tick(float dt) { if (!pause) clock += dt; }
    }

    public class AudioSource : Behaviour
    {
        float startClock;   // audio time at which position 0 of the clip plays
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay)
        {
            if (!isActiveAndEnabled)
            {
                EngineHost.Out.WriteLine("Warning: Can not play a disabled audio source");
                return;
            }
            playing = true;
            startClock = AudioListener.clock + delay;
        }
        public void Stop() { playing = false; }

        /// <summary>True from Play for the clip's length (the delay of PlayDelayed included) while enabled and active.</summary>
        public bool isPlaying => playing && clip != null && isActiveAndEnabled && AudioListener.clock < startClock + clip.length;

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get => isPlaying ? Mathf.Clamp(AudioListener.clock - startClock, 0f, clip.length) : 0f;
            set => startClock = AudioListener.clock - value;
        }
    }
}

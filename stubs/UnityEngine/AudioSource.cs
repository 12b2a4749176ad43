// Stand-in for the engine: an audio source (prints the clip it plays, makes no sound).

namespace UnityEngine
{
    /// <summary>
    /// Plays for its clip's length of unscaled time, or until stopped when looping.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get
            {
                return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length);
            }
        }

        /// <summary>
        /// Starts the clip from its beginning and prints `[sound] clipName`.
        /// </summary>
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            startTime = Time.unscaledTime;
            Player.Out.WriteLine("[sound] " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }
}

/*
 * Stand-in for Unity's AudioSource and AudioClip. No sound is made: a source keeps the clip it
 * plays, its volume, loop and mute, and counts as playing while the clip would be heard (a looping
 * clip until Stop, another until its length has passed in unscaled game time).
 */
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds; 1 s for a blank clip.</summary>
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        bool playing;
        float endTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime < endTime); }
        }

        public void Play()
        {
            playing = clip != null;
            if (playing)
                endTime = Time.unscaledTime + clip.length;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}

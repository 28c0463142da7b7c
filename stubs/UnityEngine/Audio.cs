// Stands in for Unity's audio: a source plays a clip for its length and makes no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>
        /// Only stored here: Unity starts the clip when an enabled source awakes, but this stub
        /// never does.
        /// </summary>
        public bool playOnAwake;
        float played;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            played = 0;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void Tick(float dt)
        {
            if (!isPlaying || loop)
                return;
            played += Time.unscaledDeltaTime;
            if (played >= clip.length)
                isPlaying = false;
        }
    }
}

// Stand-in for Unity's AudioClip and AudioSource: silent; a source plays for its clip's length in unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        public bool isPlaying
        {
            get { return Time.unscaledTime < playingUntil; }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                playingUntil = Mathf.Max(playingUntil, Time.unscaledTime + oneShot.length);
            }
        }
    }
}

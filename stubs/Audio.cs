// Stands in for Unity's audio: AudioClip, AudioSource, AudioListener (records state and writes to
// the log what a source starts and stops, in place of the speakers).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        // As the speakers: each start of a clip and each stop is a line of the log.
        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + name + " plays " + (clip ? clip.name : "nothing"));
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Sound: " + name + " stops");
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

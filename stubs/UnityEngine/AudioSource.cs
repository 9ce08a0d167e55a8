// Stand-in for UnityEngine.AudioSource: a blank no-op (no sound is played here).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }
}

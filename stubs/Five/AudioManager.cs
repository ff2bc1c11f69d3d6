// Stand-in for the studio framework Five's AudioManager: there is no sound device here, so playing
// a clip writes its name to the log.
using UnityEngine;

namespace Five
{
    public class AudioManager : Singleton<AudioManager>
    {
        public void Play(AudioClip clip)
        {
            Debug.Log("AudioManager: play " + ClipName(clip));
        }

        public void Play(AudioClip clip, float pitch)
        {
            Debug.Log("AudioManager: play " + ClipName(clip) + " at pitch " + pitch.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private static string ClipName(AudioClip clip)
        {
            return clip != null ? clip.name : "(no clip)";
        }
    }
}

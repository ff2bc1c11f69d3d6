// Stand-in for the studio framework Five's AudioManager: there is no sound device here, so playing
// a clip writes its name to the log. Sound effects are silent while the SDK's SFX switch is off.
using Albeza;
using UnityEngine;

namespace Five
{
    public class AudioManager : Singleton<AudioManager>
    {
        public void Play(AudioClip clip)
        {
            if (!IsSFXMuted(clip))
            {
                Debug.Log("AudioManager: play " + ClipName(clip));
            }
        }

        public void Play(AudioClip clip, float pitch)
        {
            if (!IsSFXMuted(clip))
            {
                Debug.Log("AudioManager: play " + ClipName(clip) + " at pitch " + pitch.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public void PlayMusic(AudioClip clip)
        {
            Debug.Log("AudioManager: play music " + ClipName(clip));
        }

        public void StopMusic()
        {
            Debug.Log("AudioManager: stop music");
        }

        private static bool IsSFXMuted(AudioClip clip)
        {
            AlbezaController albeza = Singleton<AlbezaController>.Instance;
            if (albeza == null || !albeza.IsSFXMuted)
            {
                return false;
            }
            Debug.Log("AudioManager: muted " + ClipName(clip));
            return true;
        }

        private static string ClipName(AudioClip clip)
        {
            return clip != null ? clip.name : "(no clip)";
        }
    }
}

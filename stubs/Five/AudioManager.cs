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
            LogEffect(ClipName(clip));
        }

        public void Play(AudioClip clip, float pitch)
        {
            LogEffect(ClipName(clip) + " at pitch " + pitch.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void PlayMusic(AudioClip clip)
        {
            Debug.Log("AudioManager: play music " + ClipName(clip));
        }

        public void StopMusic()
        {
            Debug.Log("AudioManager: stop music");
        }

        private static void LogEffect(string sound)
        {
            AlbezaController albeza = Singleton<AlbezaController>.Instance;
            Debug.Log("AudioManager: " + (albeza != null && albeza.IsSFXMuted ? "muted " : "play ") + sound);
        }

        private static string ClipName(AudioClip clip)
        {
            return clip != null ? clip.name : "(no clip)";
        }
    }
}

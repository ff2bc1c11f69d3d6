using Albeza;
using Five;
using UnityEngine;

namespace Follower
{
    /// <summary>
    /// Owner of the background music, in the base scene "Main". The music plays through
    /// AudioManager while the settings' music switch (kept by the SDK) is on; the volume is dimmed
    /// during a match's end and put back afterwards.
    /// </summary>
    public class MainController : SceneSingleton<MainController>
    {
        public AudioClip backgroundMusic;

        public float originalVolume = 1f;
        public float dimVolume = 0.3f;

        /// <summary>
        /// Seconds an animated volume change takes per whole unit of volume.
        /// </summary>
        public float fadeDuration = 0.5f;

        /// <summary>
        /// The music's current volume and whether it is playing.
        /// </summary>
        public float volume = 1f;
        public bool isPlaying;

        private float targetVolume = 1f;

        /// <summary>
        /// The music plays from launch (the menu dims it when a match starts loading).
        /// </summary>
        private void Start()
        {
            PlayBackgroundMusic();
        }

        public void PlayBackgroundMusic()
        {
            if (isPlaying || Singleton<AlbezaController>.Instance.IsMuted)
            {
                return;
            }

            isPlaying = true;
            AudioManager audioManager = Singleton<AudioManager>.Instance;
            if (audioManager != null)
            {
                audioManager.PlayMusic(backgroundMusic);
            }
        }

        public void StopBackgroundMusic()
        {
            isPlaying = false;
            AudioManager audioManager = Singleton<AudioManager>.Instance;
            if (audioManager != null)
            {
                audioManager.StopMusic();
            }
        }

        /// <summary>
        /// Lowers the music to dimVolume, over fadeDuration when animate is true.
        /// </summary>
        public void DimBackgroundMusic(bool animate)
        {
            SetVolume(dimVolume, animate);
        }

        /// <summary>
        /// Puts the music back to originalVolume, over fadeDuration when animate is true.
        /// </summary>
        public void OriginalBackgroundMusic(bool animate)
        {
            SetVolume(originalVolume, animate);
        }

        private void SetVolume(float value, bool animate)
        {
            targetVolume = value;
            if (!animate || fadeDuration <= 0f)
            {
                volume = value;
            }
        }

        private void Update()
        {
            // The music switch takes effect at once: off stops the music, on plays it again.
            if (isPlaying == Singleton<AlbezaController>.Instance.IsMuted)
            {
                if (isPlaying)
                {
                    StopBackgroundMusic();
                }
                else
                {
                    PlayBackgroundMusic();
                }
            }

            if (volume != targetVolume)
            {
                volume = Mathf.MoveTowards(volume, targetVolume, Time.deltaTime / fadeDuration);
            }
        }
    }
}

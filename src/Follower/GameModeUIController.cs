/*
 * Holds the enabled and disabled appearance settings that every GameModeUI reads, and leaves the
 * chosen mode as the only one switched on. A selection turns every other entry off, turns the
 * chosen one on, stores its index in secure prefs and saves progress.
 */
using Five;
using Albeza;
using UnityEngine;

namespace Follower
{
    public class GameModeUIController : Five.SceneSingleton<GameModeUIController>
    {
        public GameModeUI[] gameModes;
        public Sprite enabledSpriteBackground;
        public float enabledSizeBackgroundModifier = -5f;
        public Color enabledColorBackground = Color.yellow;
        public Color enabledColorText = Color.black;

        public float disabledSizeBackgroundModifier;
        public Sprite disabledSpriteBackground;
        public Color disabledColorBackground = Color.black;
        public Color disabledColorText = Color.white;
        

        /// <summary>
        /// Matching is by reference. If gameMode is not in gameModes, nothing is toggled and
        /// nothing is saved.
        /// </summary>
        public void ToggleGameMode(GameModeUI gameMode)
        {
            var length = gameModes.Length;
            for (int i = 0; i < length; i++)
            {
                if (gameModes[i] == gameMode)
                {
                    ToggleGameMode(i);
                    break;
                }
            }
        }
        
        /// <summary>
        /// mode must be a valid index into gameModes. The others are switched off before the chosen
        /// one is switched on, and the index is saved under user_game_mode.
        /// </summary>
        public void ToggleGameMode(int mode)
        {
            var length = gameModes.Length;
            for (int i = 0; i < length; i++)
            {
                if (i != mode)
                {
                    gameModes[i].ToggleOff();
                }
            }
            gameModes[mode].ToggleOn();
            Five.SecurePrefs.SetInt("user_game_mode", mode);
            Singleton<AlbezaController>.Instance.SaveProgress();
        }

        /// <summary>
        /// Takes the same path as a user selection, so initializing also writes the pref and saves
        /// progress.
        /// </summary>
        public void Initialize(int mode)
        {
            ToggleGameMode(mode);
        }
    }
}

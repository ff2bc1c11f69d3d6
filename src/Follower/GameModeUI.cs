/*
 * Shows one selectable game mode whose background switches between an enabled look and a disabled
 * look, both read from the scene's GameModeUIController. ToggleOn, ToggleOff and Toggle each set a
 * single flag and then call UpdateUI, which picks the sprite, color and edge inset for that flag.
 * Switching a mode on disables AlbezaController input and fades the background color over a
 * quarter second. The shared static callback turns input back on when the fade ends, while
 * switching off applies the disabled look at once.
 */
using Five;
using Albeza;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Follower
{
    [System.Serializable]
    public class GameModeUI : MonoBehaviour
    {
        private bool enabledMode = false;
        /// <summary>
        /// Shared by every instance, this runs when an enabled-state color fade completes and
        /// undoes the DisableInput call made in UpdateUI.
        /// </summary>
        static TweenCallback onChangeColorComplete = new TweenCallback(() => 
                                                                       {
                                                                           Singleton<AlbezaController>.Instance.EnableInput();
                                                                       });

        public RectTransform itself;
        public Image background;
        public RectTransform backgroundRectTransform;
        public TextMeshProUGUI textMode;
        public TextMeshProUGUI textDescription;

        public void ToggleOn()
        {
            enabledMode = true;
            UpdateUI();
        }

        public void ToggleOff()
        {
            enabledMode = false;
            UpdateUI();
        }

        public bool Toggle()
        {
            enabledMode = !enabledMode;
            UpdateUI();
            return enabledMode;
        }

        public void UpdateUI()
        {
            // Both branches below overwrite these starting values, so only the branch values reach
            // the background.
            float sizeModifier = Five.SceneSingleton<GameModeUIController>.Instance.disabledSizeBackgroundModifier;
            Sprite spriteBackground = Five.SceneSingleton<GameModeUIController>.Instance.disabledSpriteBackground;
            Color colorBackground = Five.SceneSingleton<GameModeUIController>.Instance.disabledColorBackground;
            
            if (enabledMode)
            {
                sizeModifier = Five.SceneSingleton<GameModeUIController>.Instance.enabledSizeBackgroundModifier;
                spriteBackground = Five.SceneSingleton<GameModeUIController>.Instance.enabledSpriteBackground;
                colorBackground = Five.SceneSingleton<GameModeUIController>.Instance.enabledColorBackground;
            }
            else
            {
                sizeModifier = Five.SceneSingleton<GameModeUIController>.Instance.disabledSizeBackgroundModifier;
                spriteBackground = Five.SceneSingleton<GameModeUIController>.Instance.disabledSpriteBackground;
                colorBackground = Five.SceneSingleton<GameModeUIController>.Instance.disabledColorBackground;
            }

            // One modifier moves all four edges. With the enabled default of -5, offsetMin becomes
            // (-5,-5) and offsetMax becomes (5,5), so the background reaches 5 units past its
            // parent on every side.
            backgroundRectTransform.offsetMin = Vector2.one * sizeModifier;
            backgroundRectTransform.offsetMax = Vector2.one * sizeModifier * -1;

			if (enabledMode)
			{
				// Input stays off until onChangeColorComplete runs at the end of the 0.25 second
				// DOColor fade.
				Singleton<AlbezaController>.Instance.DisableInput();
				background.sprite = spriteBackground;
                background.DOColor(colorBackground, 0.25f).OnComplete(onChangeColorComplete);
			}
			else
			{
				// The disabled look is set directly with no tween, so input is left as it is on
				// this path.
				background.sprite = spriteBackground;
				background.color = colorBackground;
			}
        }
    }
}

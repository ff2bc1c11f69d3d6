/*
 * Slides the game-mode selection UI in and out. Show records where the middle panel belongs, moves
 * it three screen heights below that spot and makes the background transparent. It then builds a
 * sequence that fades the background to 200/255 alpha and, one step later, moves the panel back
 * into place. Hide plays the reverse and returns its total length. The hide coroutine waits that
 * long before running its callback, and Back uses the callback to reopen the menu and step back
 * through the additive scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Five;
using System;
using System.Collections;

namespace Follower
{
public class GameModeSelectorController : SceneSingleton<GameModeSelectorController>
{
    [Serializable]
    public class UserInterface
    {
        public Image background;
        public RectTransform backButton;
        public RectTransform middle;
        public GameModeUIController gameModeUIController;

        protected Color originalColorBackground;
        protected Vector3 originalPositionBackButton;
        protected Vector3 originalPositionMiddle;

        /// <summary>
        /// Length of each tween step in seconds. Show and Hide chain two steps, so with the default
        /// value the hide takes 0.5 s.
        /// </summary>
        public float animationDuration = 0.25f;

        public void Initialize()
        {
            // Stores the colour that Utility.SetToTransparent returns for the background image.
            this.originalColorBackground = Utility.SetToTransparent(this.background);

            // The world position is captured before the offset below, so DOMove later returns the
            // panel to its on-screen spot.
            this.originalPositionMiddle = this.middle.position;

            // On a 1920-pixel-high screen, this moves the panel 5760 units down in local space,
            // which keeps it out of view until the tween runs.
            this.middle.localPosition += Vector3.down * Screen.height * 3f;
        }

        public void Show()
        {
            this.Initialize();

            // The mode UI is initialized with the mode stored under "user_game_mode".
            this.gameModeUIController.Initialize(SecurePrefs.GetInt("user_game_mode"));

            float _duration = 0f;

            Sequence _sequence = DOTween.Sequence();
            // The fade starts at time 0, and the panel move is inserted at one animationDuration
            // (0.25 s by default), so the two run one after the other.
            _sequence.Insert(_duration, Utility.Show(this.background.gameObject, this.background.DOFade(200/ 255f, this.animationDuration)));

            _duration += this.animationDuration;
            _sequence.Insert(_duration, Utility.Show(this.middle.gameObject, this.middle.DOMove(this.originalPositionMiddle, this.animationDuration)));

            _duration += this.animationDuration / 4f;
        }

        public float Hide()
        {
            float _duration = 0f;

            Sequence _sequence = DOTween.Sequence();
            // The panel drops from wherever it currently is, and the background fades only after
            // the drop has finished.
            _sequence.Insert(_duration, Utility.Hide(this.middle.gameObject, this.middle.DOLocalMove(this.middle.localPosition + Vector3.down * Screen.height * 3f, this.animationDuration)));

            _duration += this.animationDuration;
            _sequence.Insert(_duration, Utility.Hide(this.background.gameObject, this.background.DOFade(0f, this.animationDuration)));

            _duration += this.animationDuration;

            return _duration;
        }
    }

    public UserInterface userInterface;

    private void Start()
    {
        this.ShowUserInterface();
    }

    public void ShowUserInterface()
    {
        this.userInterface.Show();
    }

    public void HideUserInterface(Action<bool> callback)
    {
        this.StartCoroutine(this.HideUserInterfaceCoroutine(callback));
    }

    private IEnumerator HideUserInterfaceCoroutine(Action<bool> callback)
    {
        // Hide starts the tweens and returns their combined length right away, so the callback
        // fires only after the UI has left the screen.
        yield return new WaitForSeconds(this.userInterface.Hide());
        callback.Invoke(true);
    }

    public void Back()
    {
        // The bool passed to the callback is not read. The menu is shown and the additive scene
        // manager steps back in this order.
        this.HideUserInterface((bool _done) =>
        {
            SceneSingleton<MenuController>.Instance.ShowUserInterface();

            AdditiveSceneManager.Instance.Back();
        });
    }
}
}

using System;
using UnityEngine.SceneManagement;
using Five;

namespace Follower
{
    /// <summary>
    /// The gift box screen of the "Chest" scene, loaded on top of a match that found a chest.
    /// </summary>
    public class ChestController : SceneSingleton<ChestController>
    {
        Action onDone;

        /// <summary>
        /// The gift box shows from the moment the scene loads; onDone runs once it is closed.
        /// </summary>
        public void InitializeAndShow(Action onDone)
        {
            this.onDone = onDone;
        }

        /// <summary>
        /// Button handler: closes the gift box, unloads this scene and runs the callback given to
        /// InitializeAndShow.
        /// </summary>
        public void Close()
        {
            Action callback = onDone;
            onDone = null;

            gameObject.SetActive(false);
            SceneManager.UnloadSceneAsync(gameObject.scene.name);

            if (callback != null)
            {
                callback();
            }
        }
    }
}

// Stand-in for the studio framework Five's AdditiveSceneManager: opens scenes additively on top of
// the loaded ones and closes the last one it opened.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Five
{
    public class AdditiveSceneManager : Singleton<AdditiveSceneManager>
    {
        private class PendingScene
        {
            public string name;
            public System.Action<bool, Scene> onLoaded;
        }

        private readonly List<string> shownScenes = new List<string>();
        private readonly List<PendingScene> pendingScenes = new List<PendingScene>();

        protected override void Awake()
        {
            base.Awake();
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        protected override void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            base.OnDestroy();
        }

        public void ShowScene(string sceneName)
        {
            ShowScene(sceneName, null);
        }

        /// <summary>
        /// Loads the scene additively; onLoaded gets (true, scene) once it is loaded, or
        /// (false, default) at once when there is no scene of that name.
        /// </summary>
        public void ShowScene(string sceneName, System.Action<bool, Scene> onLoaded)
        {
            if (!Application.CanStreamedLevelBeLoaded(sceneName))
            {
                Debug.LogWarning("AdditiveSceneManager: no scene named " + sceneName);
                if (onLoaded != null)
                {
                    onLoaded(false, default(Scene));
                }

                return;
            }

            shownScenes.Add(sceneName);
            pendingScenes.Add(new PendingScene { name = sceneName, onLoaded = onLoaded });
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        /// <summary>
        /// Unloads the last scene ShowScene opened that is still open.
        /// </summary>
        public void Back()
        {
            if (shownScenes.Count == 0)
            {
                Debug.LogWarning("AdditiveSceneManager: Back with no scene shown");
                return;
            }

            string sceneName = shownScenes[shownScenes.Count - 1];
            shownScenes.RemoveAt(shownScenes.Count - 1);
            SceneManager.UnloadSceneAsync(sceneName);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            for (int i = 0; i < pendingScenes.Count; i++)
            {
                PendingScene pending = pendingScenes[i];
                if (pending.name != scene.name)
                {
                    continue;
                }

                pendingScenes.RemoveAt(i);
                if (pending.onLoaded != null)
                {
                    pending.onLoaded(true, scene);
                }

                return;
            }
        }
    }
}

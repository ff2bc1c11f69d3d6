/*
 * Wraps loading a named scene additively as a queued action, using its own Start, Update and
 * Completed methods as the callbacks.
 */
using Five;

namespace Follower
{
    public class PromoAction : ActionQueue.Action
    {
        private string sceneName;

        public PromoAction(string sceneName)
        {
            this.sceneName = sceneName;

            start = Start;
            update = Update;
            completed = Completed;
        }

        public void Start()
        {
            // A null scene name loads nothing.
            if (sceneName == null) return;
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        public void Update()
        {

        }

        public bool Completed()
        {
            return sceneName != null || true;
        }
    }
}

// Stand-in for the studio framework Five's SceneSingleton: a MonoBehaviour base for an object
// that a scene holds, reachable through the static Instance while that scene is loaded. It works
// as Singleton does.
namespace Five
{
    public class SceneSingleton<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
    {
    }
}

// Stand-in for the event system object of Unity UI: while it is disabled the start's taps and drags
// reach nothing, which is how the game blocks input during its animations.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void Awake()
        {
            if (current == null)
            {
                current = this;
            }
        }

        void OnDestroy()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}

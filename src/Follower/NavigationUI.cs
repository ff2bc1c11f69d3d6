using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Follower
{
    /// <summary>
    /// The arrow at the screen edge that points to an opponent out of view. The flow places and
    /// turns it each frame; this only labels it.
    /// </summary>
    public class NavigationUI : MonoBehaviour
    {
        public Image arrow;
        public TextMeshProUGUI textName;

        public void Init(string playerName, Color color)
        {
            textName.text = playerName;
            textName.color = color;
            arrow.color = color;
        }
    }
}

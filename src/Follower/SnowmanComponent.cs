using UnityEngine;

namespace Follower
{
    /// <summary>
    /// Pickup data for a snowman: popup icon and explode sound.
    /// </summary>
    public class SnowmanComponent : MonoBehaviour
    {
        public Sprite icon;
        public AudioClip sfxExplode; 
    }
}

/*
 * Holds a chest's icon, explosion sound and player-collision event, and clears that event's
 * listeners when the chest object is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Follower
{
    public class ChestComponent : MonoBehaviour
    {
        public Sprite icon;
        public AudioClip sfxExplode;
        public UnityEvent OnCollideWithPlayerEvent;

        public void OnDestroy()
        {
            OnCollideWithPlayerEvent?.RemoveAllListeners();
        }

    }
}

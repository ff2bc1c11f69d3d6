/*
 * A trigger zone that records the first human player to enter it, then disables itself and its
 * collider so it fires only once.
 */
using UnityEngine;

namespace Follower
{
    public class MapCorner : MissionItem
    {
        public Collider col;

        protected override void Start()
        {
            base.Start();
            col = GetComponent<Collider>();
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (isEnabled && !hitByPlayer)
            {
                var otherPlayer = other.gameObject.GetComponent<Player>();

                if (otherPlayer != null)
                {
                    // A bot leaves the flag false and stores no player, so the corner stays armed
                    // for a human.
                    hitByPlayer = !otherPlayer.IsBot;

                    if (hitByPlayer)
                    {
                        player = otherPlayer;
                        isEnabled = false;
                        col.enabled = false;
                    }
                }
            }
        }
    }
}

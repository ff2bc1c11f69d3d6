using UnityEngine;
using Five;

namespace Follower
{
    /// <summary>
    /// Camera rig of the "Game" scene that follows the human player. The camera is a child of this
    /// rig, placed by the scene at its height and pitch; the rig sits on the player, turns by the
    /// match's view yaw and takes the player's scale, so the view widens as the player grows.
    /// </summary>
    public class CameraController : SceneSingleton<CameraController>
    {
        public Camera mainCamera;

        Transform target;

        public Camera MainCamera => mainCamera;

        public void SetTarget(Transform target, Quaternion pov)
        {
            this.target = target;
            transform.rotation = pov;
            Follow();
        }

        void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            Follow();
        }

        void Follow()
        {
            transform.position = target.position;
            transform.localScale = target.localScale;
        }
    }
}

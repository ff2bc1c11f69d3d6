/*
 * Converts a touch drag into player movement: the offset from where the drag began is measured in
 * inches, capped, scaled and rotated into the point of view. Every handler does nothing until
 * SetPlayer has been called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Five;

namespace Follower {
    public class TouchController : SceneSingleton<TouchController>
    {
        private float dpi;
        private Vector2 initialPosition;
        private Player player;
        private Quaternion pov;

        public float maxDistanceInInch = 0.3f;

        void Start()
        {
            dpi = Screen.dpi;
            // Screen.dpi can be 0 when unknown, so 96 is used instead.
            if (dpi == 0f || float.IsNaN(dpi))
            {
                dpi = 96f;
            }
        }

        public void SetPlayer(Player player, Quaternion pov)
        {
            this.player = player;
            this.pov = pov;
        }

        public void OnBeginDrag(BaseEventData data)
        {
            if (player == null) return;

            var pointerData = data as PointerEventData;
            initialPosition = pointerData.position;
        }

        public void OnDrag(BaseEventData data)
        {
            if (player == null) return;

            var pointerData = data as PointerEventData;
            // Measured from where the drag began, not from the last frame, so holding still keeps
            // the same movement.
            var distance = (pointerData.position - initialPosition) / dpi;
            var direction = distance.normalized;
            var distanceInInch = Mathf.Min(distance.magnitude, maxDistanceInInch);

            var vector = direction * distanceInInch;

            // Scales the capped distance to a length between 0 and 1. At 96 dpi, a 48 px drag is
            // 0.5 in, which is capped to 0.3 and gives a length of 1; a 14.4 px drag gives 0.5.
            // Screen y maps onto the z axis.
            var translate = new Vector3(vector.x / maxDistanceInInch, 0, vector.y / maxDistanceInInch);
            translate = pov * translate;

            player.Move(translate);
            player.RotateMesh(translate, false);
        }

        public void OnRelease(BaseEventData data)
        {
            if (player == null) return;
            player.StopMove();
        }
    }
}

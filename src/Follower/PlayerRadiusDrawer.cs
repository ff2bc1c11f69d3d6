using UnityEngine;

namespace Follower
{
    /// <summary>
    /// Draws a preview player's circle as the match does (Player's radius sprites): a rim in the
    /// circle colour and a fill in its translucent colour, both sized to the radius.
    /// </summary>
    public class PlayerRadiusDrawer : MonoBehaviour
    {
        public SpriteRenderer circleSprite;
        public SpriteRenderer circleOpacitySprite;

        [SerializeField]
        private float m_Radius = 1f;

        /// <summary>
        /// The circle's radius in world units; setting it redraws the circle.
        /// </summary>
        public float radius
        {
            get { return m_Radius; }
            set
            {
                m_Radius = value;
                Redraw();
            }
        }

        private void OnEnable()
        {
            Redraw();
        }

        /// <summary>
        /// Colours the circle like the equipped circle cosmetic (Cosmetics' palette colours); an
        /// unknown id gives white.
        /// </summary>
        public void UpdateColor(string circleId)
        {
            if (circleSprite != null)
            {
                circleSprite.color = Cosmetics.GetCircleColor(circleId);
            }

            if (circleOpacitySprite != null)
            {
                circleOpacitySprite.color = Cosmetics.GetCircleOpacityColor(circleId);
            }
        }

        private void Redraw()
        {
            Vector3 scale = Vector3.one * (m_Radius * Global.RadiusToSpriteRatio);
            if (circleSprite != null)
            {
                circleSprite.transform.localScale = scale;
            }

            if (circleOpacitySprite != null)
            {
                circleOpacitySprite.transform.localScale = scale;
            }
        }
    }
}

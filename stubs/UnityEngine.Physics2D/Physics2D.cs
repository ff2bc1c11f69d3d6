// Stand-in for Unity's 2D physics (Physics2D.Raycast, RaycastHit2D, Collider2D, BoxCollider2D):
// rays in the x-y plane against the boxes of enabled 2D colliders of active objects, placed from
// their transform's position and lossyScale; a ray that starts inside a box hits it at distance 0.
namespace UnityEngine
{
    public abstract partial class Collider2D : Behaviour
    {
        internal abstract void WorldBox(out Vector2 min, out Vector2 max);
    }

    public partial class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Offset;

        [SerializeField]
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// The box is axis-aligned and ignores the transform's rotation, unlike Unity, whose
        /// BoxCollider2D turns with the object's z rotation.
        /// </summary>
        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            Vector2 center = new Vector2(position.x + m_Offset.x * scale.x, position.y + m_Offset.y * scale.y);
            Vector2 half = new Vector2(System.MathF.Abs(m_Size.x * scale.x) * 0.5f, System.MathF.Abs(m_Size.y * scale.y) * 0.5f);
            min = center - half;
            max = center + half;
        }
    }

    public partial struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal float m_Distance;

        public Collider2D collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public Vector2 point
        {
            get { return m_Point; }
        }

        public float distance
        {
            get { return m_Distance; }
        }
    }

    public static partial class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float length = System.MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 dir = length > 0f ? new Vector2(direction.x / length, direction.y / length) : new Vector2(0f, 0f);
            float best = distance;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy)
                {
                    continue;
                }

                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }

                collider.WorldBox(out Vector2 min, out Vector2 max);
                if (Enter(origin, dir, min, max, out float t) && t <= best && (hit.m_Collider == null || t < best))
                {
                    best = t;
                    hit.m_Collider = collider;
                    hit.m_Distance = t;
                    hit.m_Point = origin + dir * t;
                }
            }

            return hit;
        }

        private static bool Enter(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float t)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (System.MathF.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }

                tMin = System.MathF.Max(tMin, t1);
                tMax = System.MathF.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }

            t = tMin;
            return true;
        }
    }
}

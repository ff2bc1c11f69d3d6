// Stand-in for Unity's 3D colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider): each
// shape is placed from its transform's position and lossyScale (rotation is not applied) and is
// what Physics queries and trigger checks test against.
namespace UnityEngine
{
    public abstract partial class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The world-space box that encloses the shape.</summary>
        public Bounds bounds
        {
            get
            {
                // Computed even when the collider is disabled or its object inactive; Unity's
                // Collider.bounds is then an empty box.
                PhysicsShape shape = WorldShape();
                Vector3 min = shape.BoundsMin;
                Vector3 max = shape.BoundsMax;
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>True while queries and trigger checks see this collider.</summary>
        internal bool IsLive
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal abstract PhysicsShape WorldShape();

        internal Vector3 WorldCenter(Vector3 localCenter)
        {
            Vector3 scale = transform.lossyScale;
            // The center offset is scaled per axis but never rotated, so on a rotated object an
            // offset collider sits elsewhere than in Unity, which rotates it with the transform.
            return transform.position + new Vector3(localCenter.x * scale.x, localCenter.y * scale.y, localCenter.z * scale.z);
        }

        internal Vector3 AbsScale()
        {
            Vector3 scale = transform.lossyScale;
            return new Vector3(System.MathF.Abs(scale.x), System.MathF.Abs(scale.y), System.MathF.Abs(scale.z));
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            Vector3 c = WorldCenter(m_Center);
            Vector3 s = AbsScale();
            Vector3 half = new Vector3(System.MathF.Abs(m_Size.x) * s.x, System.MathF.Abs(m_Size.y) * s.y, System.MathF.Abs(m_Size.z) * s.z) * 0.5f;
            return PhysicsShape.Box(c - half, c + half);
        }
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            Vector3 c = WorldCenter(m_Center);
            Vector3 s = AbsScale();
            float r = System.MathF.Abs(m_Radius) * System.MathF.Max(s.x, System.MathF.Max(s.y, s.z));
            return PhysicsShape.Capsule(c, c, r);
        }
    }

    public partial class CapsuleCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private float m_Radius = 0.5f;

        [SerializeField]
        private float m_Height = 2f;

        [SerializeField]
        private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>The axis the capsule lies along: 0 x, 1 y, 2 z.</summary>
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            Vector3 c = WorldCenter(m_Center);
            Vector3 s = AbsScale();
            float axisScale;
            float radialScale;
            Vector3 axis;
            switch (m_Direction)
            {
                case 0:
                    axisScale = s.x;
                    radialScale = System.MathF.Max(s.y, s.z);
                    axis = new Vector3(1f, 0f, 0f);
                    break;
                case 2:
                    axisScale = s.z;
                    radialScale = System.MathF.Max(s.x, s.y);
                    axis = new Vector3(0f, 0f, 1f);
                    break;
                default:
                    axisScale = s.y;
                    radialScale = System.MathF.Max(s.x, s.z);
                    axis = new Vector3(0f, 1f, 0f);
                    break;
            }

            float r = System.MathF.Abs(m_Radius) * radialScale;
            float halfSegment = System.MathF.Max(0f, System.MathF.Abs(m_Height) * axisScale * 0.5f - r);
            return PhysicsShape.Capsule(c - axis * halfSegment, c + axis * halfSegment, r);
        }
    }
}

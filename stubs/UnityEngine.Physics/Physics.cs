// Stand-in for Unity's 3D physics queries (Physics.Raycast, OverlapSphere, OverlapSphereNonAlloc,
// Ray, RaycastHit): tests against the enabled colliders of active objects whose layer is in the
// mask.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            float length = System.MathF.Sqrt(PhysicsShape.SqrMagnitude(direction));
            // Unity's normalization turns a direction shorter than 1e-5 into zero; here, as in the
            // setter, only an exact zero length stays unnormalized, so tiny directions become unit
            // length.
            m_Direction = length > 0f ? direction * (1f / length) : direction;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set
            {
                float length = System.MathF.Sqrt(PhysicsShape.SqrMagnitude(value));
                m_Direction = length > 0f ? value * (1f / length) : value;
            }
        }
    }

    public partial struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            // Always the collider's own transform; Unity returns the transform of the attached
            // Rigidbody when there is one.
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public Vector3 point
        {
            get { return m_Point; }
        }

        public float distance
        {
            get { return m_Distance; }
        }
    }

    public static partial class Physics
    {
        // Unity's defaults: queries see every layer, rays all but "Ignore Raycast" (layer 2).
        private const int AllLayerBits = -1;
        private const int DefaultRaycastLayerBits = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayerBits)
        {
            hitInfo = default;
            bool found = false;
            float best = maxDistance;
            foreach (Collider collider in LiveColliders(layerMask))
            {
                if (collider.WorldShape().Raycast(ray.origin, ray.direction, out float distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo.m_Collider = collider;
                    hitInfo.m_Distance = distance;
                    hitInfo.m_Point = ray.origin + ray.direction * distance;
                }
            }

            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayerBits)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in LiveColliders(layerMask))
            {
                if (collider.WorldShape().OverlapsSphere(position, radius))
                {
                    found.Add(collider);
                }
            }

            return found.ToArray();
        }

        /// <summary>Fills results with the colliders found (at most its length) and returns how many.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayerBits)
        {
            int count = 0;
            if (results == null || results.Length == 0)
            {
                return 0;
            }

            foreach (Collider collider in LiveColliders(layerMask))
            {
                if (collider.WorldShape().OverlapsSphere(position, radius))
                {
                    results[count++] = collider;
                    if (count == results.Length)
                    {
                        break;
                    }
                }
            }

            return count;
        }

        /// <summary>Enabled colliders of active scene objects on a layer in the mask.</summary>
        internal static IEnumerable<Collider> LiveColliders(int layerMask)
        {
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.IsLive && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    yield return collider;
                }
            }
        }
    }
}

// Stand-in for the collision geometry of Unity's physics engine: world-space boxes (axis-aligned)
// and capsules (a segment with a radius; a sphere is a capsule whose ends meet), with the overlap
// and ray tests that Physics queries and trigger checks use.
using System;

namespace UnityEngine
{
    internal struct PhysicsShape
    {
        public bool IsBox;

        // Box corners.
        public Vector3 Min;
        public Vector3 Max;

        // Capsule segment ends and radius.
        public Vector3 A;
        public Vector3 B;
        public float Radius;

        /// <summary>
        /// Boxes keep only world-space min and max corners, so a rotated box cannot be represented,
        /// unlike Unity, whose BoxCollider turns with its transform's rotation.
        /// </summary>
        public static PhysicsShape Box(Vector3 min, Vector3 max)
        {
            return new PhysicsShape { IsBox = true, Min = min, Max = max };
        }

        public static PhysicsShape Capsule(Vector3 a, Vector3 b, float radius)
        {
            return new PhysicsShape { IsBox = false, A = a, B = b, Radius = radius };
        }

        public Vector3 BoundsMin
        {
            get
            {
                if (IsBox)
                {
                    return Min;
                }

                return new Vector3(MathF.Min(A.x, B.x) - Radius, MathF.Min(A.y, B.y) - Radius, MathF.Min(A.z, B.z) - Radius);
            }
        }

        public Vector3 BoundsMax
        {
            get
            {
                if (IsBox)
                {
                    return Max;
                }

                return new Vector3(MathF.Max(A.x, B.x) + Radius, MathF.Max(A.y, B.y) + Radius, MathF.Max(A.z, B.z) + Radius);
            }
        }

        /// <summary>True when the shape touches the sphere at center with the given radius.</summary>
        public bool OverlapsSphere(Vector3 center, float radius)
        {
            if (IsBox)
            {
                return SqrDistanceToBox(center, Min, Max) <= radius * radius;
            }

            float reach = radius + Radius;
            return SqrMagnitude(center - ClosestOnSegment(center, A, B)) <= reach * reach;
        }

        public bool Overlaps(PhysicsShape other)
        {
            if (IsBox && other.IsBox)
            {
                return Min.x <= other.Max.x && Max.x >= other.Min.x
                    && Min.y <= other.Max.y && Max.y >= other.Min.y
                    && Min.z <= other.Max.z && Max.z >= other.Min.z;
            }

            if (IsBox)
            {
                return other.OverlapsBox(Min, Max);
            }

            if (other.IsBox)
            {
                return OverlapsBox(other.Min, other.Max);
            }

            float reach = Radius + other.Radius;
            return SqrSegmentDistance(A, B, other.A, other.B) <= reach * reach;
        }

        /// <summary>
        /// Capsule against box: the distance from a point of the segment to the box is convex
        /// along the segment, so its smallest value is found by ternary search.
        /// </summary>
        private bool OverlapsBox(Vector3 min, Vector3 max)
        {
            float lo = 0f;
            float hi = 1f;
            Vector3 ab = B - A;
            for (int i = 0; i < 40 && SqrMagnitude(ab) > 0f; i++)
            {
                float m1 = lo + (hi - lo) / 3f;
                float m2 = hi - (hi - lo) / 3f;
                if (SqrDistanceToBox(A + ab * m1, min, max) <= SqrDistanceToBox(A + ab * m2, min, max))
                {
                    hi = m2;
                }
                else
                {
                    lo = m1;
                }
            }

            float best = SqrDistanceToBox(A + ab * ((lo + hi) * 0.5f), min, max);
            return best <= Radius * Radius;
        }

        /// <summary>True when the point lies inside the shape.</summary>
        public bool Contains(Vector3 point)
        {
            if (IsBox)
            {
                return point.x >= Min.x && point.x <= Max.x && point.y >= Min.y && point.y <= Max.y && point.z >= Min.z && point.z <= Max.z;
            }

            return SqrMagnitude(point - ClosestOnSegment(point, A, B)) <= Radius * Radius;
        }

        /// <summary>
        /// Distance along a ray (direction of length 1) to where it enters the shape; a ray that
        /// starts inside the shape does not hit it.
        /// </summary>
        public bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            if (Contains(origin))
            {
                return false;
            }

            return IsBox ? RaycastBox(origin, direction, out distance) : RaycastCapsule(origin, direction, out distance);
        }

        private bool RaycastBox(Vector3 origin, Vector3 direction, out float distance)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis);
                float d = Axis(direction, axis);
                float lo = Axis(Min, axis);
                float hi = Axis(Max, axis);
                if (MathF.Abs(d) < 1e-9f)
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

                tMin = MathF.Max(tMin, t1);
                tMax = MathF.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }

            distance = tMin;
            return true;
        }

        /// <summary>
        /// Ray against the capsule: the nearest entry into the infinite cylinder around the
        /// segment if it lies between the ends, else into the sphere at the nearer end.
        /// </summary>
        private bool RaycastCapsule(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            Vector3 ba = B - A;
            Vector3 oa = origin - A;
            float baba = Dot(ba, ba);
            if (baba < 1e-12f)
            {
                return RaycastSphere(origin, direction, A, out distance);
            }

            float bard = Dot(ba, direction);
            float baoa = Dot(ba, oa);
            float rdoa = Dot(direction, oa);
            float oaoa = Dot(oa, oa);
            float qa = baba - bard * bard;
            float qb = baba * rdoa - baoa * bard;
            float qc = baba * oaoa - baoa * baoa - Radius * Radius * baba;
            float h = qb * qb - qa * qc;
            if (qa > 1e-12f && h >= 0f)
            {
                float t = (-qb - MathF.Sqrt(h)) / qa;
                float y = baoa + t * bard;
                if (y > 0f && y < baba && t >= 0f)
                {
                    distance = t;
                    return true;
                }
            }

            bool hitA = RaycastSphere(origin, direction, A, out float tA);
            bool hitB = RaycastSphere(origin, direction, B, out float tB);
            if (hitA && (!hitB || tA <= tB))
            {
                distance = tA;
                return true;
            }

            if (hitB)
            {
                distance = tB;
                return true;
            }

            return false;
        }

        private bool RaycastSphere(Vector3 origin, Vector3 direction, Vector3 center, out float distance)
        {
            distance = 0f;
            Vector3 oc = origin - center;
            float b = Dot(oc, direction);
            float c = Dot(oc, oc) - Radius * Radius;
            float h = b * b - c;
            if (h < 0f)
            {
                return false;
            }

            float t = -b - MathF.Sqrt(h);
            if (t < 0f)
            {
                return false;
            }

            distance = t;
            return true;
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static float SqrMagnitude(Vector3 v)
        {
            return v.x * v.x + v.y * v.y + v.z * v.z;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static float SqrDistanceToBox(Vector3 p, Vector3 min, Vector3 max)
        {
            float dx = MathF.Max(0f, MathF.Max(min.x - p.x, p.x - max.x));
            float dy = MathF.Max(0f, MathF.Max(min.y - p.y, p.y - max.y));
            float dz = MathF.Max(0f, MathF.Max(min.z - p.z, p.z - max.z));
            return dx * dx + dy * dy + dz * dz;
        }

        private static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = Dot(ab, ab);
            if (len <= 0f)
            {
                return a;
            }

            float t = Math.Clamp(Dot(p - a, ab) / len, 0f, 1f);
            return a + ab * t;
        }

        /// <summary>Squared distance between the closest points of two segments.</summary>
        private static float SqrSegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1;
            Vector3 d2 = q2 - p2;
            Vector3 r = p1 - p2;
            float a = Dot(d1, d1);
            float e = Dot(d2, d2);
            float f = Dot(d2, r);
            float s;
            float t;
            if (a <= 1e-12f && e <= 1e-12f)
            {
                return SqrMagnitude(r);
            }

            if (a <= 1e-12f)
            {
                s = 0f;
                t = Math.Clamp(f / e, 0f, 1f);
            }
            else
            {
                float c = Dot(d1, r);
                if (e <= 1e-12f)
                {
                    t = 0f;
                    s = Math.Clamp(-c / a, 0f, 1f);
                }
                else
                {
                    float b = Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > 1e-12f ? Math.Clamp((b * f - c * e) / denom, 0f, 1f) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Math.Clamp(-c / a, 0f, 1f);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Math.Clamp((b - c) / a, 0f, 1f);
                    }
                }
            }

            return SqrMagnitude((p1 + d1 * s) - (p2 + d2 * t));
        }
    }
}

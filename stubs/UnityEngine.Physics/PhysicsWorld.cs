// Stand-in for the per-frame step of Unity's physics engine: moves non-kinematic rigidbodies by
// their velocity and sends OnTriggerEnter(Collider) to both objects when a trigger collider first
// overlaps another collider. No gravity, forces or collision response.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        /// <summary>Trigger pairs that overlapped at the end of the last step.</summary>
        private static HashSet<ColliderPair> touching = new HashSet<ColliderPair>();

        [ModuleInitializer]
        internal static void Register()
        {
            EngineLoop.Register(EngineLoop.Phase.Physics, 0, Step);
        }

        private static void Step()
        {
            MoveBodies();
            CheckTriggers();
        }

        private static void MoveBodies()
        {
            // Bodies advance by Time.deltaTime once per engine frame, whereas Unity moves
            // rigidbodies in fixed steps of Time.fixedDeltaTime.
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }

                Vector3 velocity = body.velocity;
                if (velocity.x != 0f || velocity.y != 0f || velocity.z != 0f)
                {
                    body.transform.position = body.transform.position + velocity * dt;
                }
            }
        }

        private struct Entry
        {
            public Collider Collider;
            public PhysicsShape Shape;
            public Vector3 Min;
            public Vector3 Max;
        }

        private static void CheckTriggers()
        {
            List<Entry> entries = new List<Entry>();
            bool anyTrigger = false;
            foreach (Collider collider in Physics.LiveColliders(-1))
            {
                PhysicsShape shape = collider.WorldShape();
                entries.Add(new Entry { Collider = collider, Shape = shape, Min = shape.BoundsMin, Max = shape.BoundsMax });
                anyTrigger |= collider.isTrigger;
            }

            HashSet<ColliderPair> now = new HashSet<ColliderPair>();
            if (anyTrigger)
            {
                // Sweep along x: only boxes whose x ranges meet can touch.
                entries.Sort((a, b) => a.Min.x.CompareTo(b.Min.x));
                for (int i = 0; i < entries.Count; i++)
                {
                    Entry a = entries[i];
                    for (int j = i + 1; j < entries.Count && entries[j].Min.x <= a.Max.x; j++)
                    {
                        Entry b = entries[j];
                        // A pair counts as soon as one of its colliders is a trigger, with no
                        // Rigidbody needed on either object, whereas Unity sends trigger messages
                        // only when at least one of the two has a Rigidbody.
                        if (!a.Collider.isTrigger && !b.Collider.isTrigger)
                        {
                            continue;
                        }

                        if (a.Collider.gameObject == b.Collider.gameObject)
                        {
                            continue;
                        }

                        if (a.Min.y > b.Max.y || b.Min.y > a.Max.y || a.Min.z > b.Max.z || b.Min.z > a.Max.z)
                        {
                            continue;
                        }

                        if (a.Shape.Overlaps(b.Shape))
                        {
                            now.Add(new ColliderPair(a.Collider, b.Collider));
                        }
                    }
                }
            }

            List<ColliderPair> entered = new List<ColliderPair>();
            foreach (ColliderPair pair in now)
            {
                if (!touching.Contains(pair))
                {
                    entered.Add(pair);
                }
            }

            // Only newly overlapping pairs get a message; pairs that stop overlapping are dropped
            // silently, unlike Unity, which also sends OnTriggerStay and OnTriggerExit.
            touching = now;

            foreach (ColliderPair pair in entered)
            {
                if (pair.First != null && pair.Second != null)
                {
                    pair.First.gameObject.SendMessage("OnTriggerEnter", pair.Second);
                }

                if (pair.First != null && pair.Second != null)
                {
                    pair.Second.gameObject.SendMessage("OnTriggerEnter", pair.First);
                }
            }
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        private readonly struct ColliderPair : System.IEquatable<ColliderPair>
        {
            public readonly Collider First;
            public readonly Collider Second;

            public ColliderPair(Collider first, Collider second)
            {
                First = first;
                Second = second;
            }

            public bool Equals(ColliderPair other)
            {
                return (ReferenceEquals(First, other.First) && ReferenceEquals(Second, other.Second))
                    || (ReferenceEquals(First, other.Second) && ReferenceEquals(Second, other.First));
            }

            public override bool Equals(object obj)
            {
                return obj is ColliderPair other && Equals(other);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(First) ^ RuntimeHelpers.GetHashCode(Second);
            }
        }
    }
}

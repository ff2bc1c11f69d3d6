/*
 * Puts the object's required Rigidbody to sleep on Awake, so physics leaves it at rest until
 * something wakes it.
 */
using UnityEngine;

namespace Follower.Item
{
    [RequireComponent(typeof(Rigidbody))]
    public class SleepStart : MonoBehaviour
    {
        Rigidbody rb;

        void Awake()
        {
            if (rb == null)
            {
                rb = GetComponent<Rigidbody>();
                rb.Sleep();
            }
        }
    }
}

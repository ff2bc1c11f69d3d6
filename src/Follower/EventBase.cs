/*
 * Base for event behaviours: eventId keys the EventController lookup, and derived controllers set
 * isActive.
 */
using UnityEngine;

namespace Follower
{
    public class EventBase : MonoBehaviour
    {
        public string eventId;

        protected bool isActive;
    }
}

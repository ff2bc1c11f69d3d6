/*
 * At start, attaches a PhysicsHandlerChild and hands it the tree object and its Rigidbody, placing
 * it on the first child when one exists.
 */
using UnityEngine;

namespace Follower
{
    public class Tree : MissionItem
    {
        protected override void Start()
        {
            base.Start();

            // Only child 0 gets the handler; any further children get none.
            if (transform.childCount > 0)
            {
                var handler = transform.GetChild(0).gameObject.AddComponent(typeof(PhysicsHandlerChild)) as PhysicsHandlerChild;
                handler.Initialize(gameObject, rb);
            }
            else
            {
                var handler = gameObject.AddComponent(typeof(PhysicsHandlerChild)) as PhysicsHandlerChild;
                handler.Initialize(gameObject, rb);
            }
        }
    }
}

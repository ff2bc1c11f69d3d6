using Five;
using UnityEngine;

namespace Follower
{
    public class Tree : MissionItem
    {
        protected override void Start()
        {
            base.Start();

            // The helper goes on the first child when one exists, otherwise on the tree itself;
            // either way it is given the tree's root object and Rigidbody.
            if (transform.childCount > 0)
            {
                var g = transform.GetChild(0).gameObject;
                var p = g.AddComponent(typeof(PhysicsHandlerChild)) as PhysicsHandlerChild;
                p.Initialize(gameObject, rb);
            }
            else
            {
                var p = gameObject.AddComponent(typeof(PhysicsHandlerChild)) as PhysicsHandlerChild;
                p.Initialize(gameObject, rb);
            }
        }
    }
}

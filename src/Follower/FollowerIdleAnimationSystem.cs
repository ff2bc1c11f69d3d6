/*
 * Makes every enabled follower hop at random intervals by counting down a per-entity timer and
 * punching its first child upward with a reused tween.
 */
using Unity.Entities;
using UnityEngine;
using DG.Tweening;

namespace Follower
{
    public class FollowerIdleAnimationSystem : ComponentSystem
    {
        public struct Filter
        {
            public Transform transform;
            public FollowerIdleAnimationComponent data;
        }

        protected override void OnUpdate()
        {
            var dt = Time.deltaTime;
            foreach (var e in GetEntities<Filter>())
            {
                if (!e.data.systemEnabled) continue;

                //init animation timer
                if (e.data.animationTimer == float.MaxValue)
                {
                    // The first delay is drawn from 0 to the max, so followers spawned together
                    // don't hop in step.
                    e.data.animationTimer = Random.Range(0f, e.data.maxAnimationTimer);
                }

                e.data.animationTimer -= dt;

                if(e.data.animationTimer <= 0)
                {
                    e.data.animationTimer = Random.Range(e.data.minAnimationTimer, e.data.maxAnimationTimer);

                    if(e.data.tween == null)
                    {
                        // Needs a child at index 0. Auto-kill is off so the finished tween stays
                        // valid and is restarted later instead of rebuilt; each hop runs 0.5 s.
                        e.data.tween = e.transform.GetChild(0).DOPunchPosition(Vector3.up * e.data.jumpPower, 0.5f, 1, 1).SetAutoKill(false);

                    }else
                    {
                        e.data.tween.Restart();

                    }
                }
            }
        }
    }
}

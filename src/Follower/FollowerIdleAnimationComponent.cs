/*
 * Timing and tween state for a follower's idle hop. float.MaxValue in animationTimer means the
 * timer has not started yet, and the reused tween is killed on destroy.
 */
using UnityEngine;
using DG.Tweening;

namespace Follower
{
    public class FollowerIdleAnimationComponent : MonoBehaviour
    {
        public bool systemEnabled = true;

        public float minAnimationTimer;
        public float maxAnimationTimer;
        public float jumpPower = 1.5f;

        [HideInInspector]
        public float animationTimer = float.MaxValue;

        [HideInInspector]
        public Tweener tween;

        void OnDestroy()
        {
            if(tween != null) tween.Kill();
        }
    }
}

/*
 * Shakes the ribbon at random intervals of 0.75 to 1.5 seconds, with the same punch scale and
 * rotation pattern as the menu badges. Start does no setup.
 */
using DG.Tweening;
using UnityEngine;

namespace Follower
{
    public class DoubleButtonUI : MonoBehaviour
    {
        public RectTransform ribbon;
        protected float shakeTimer;
        protected float minShakeStart = 0.75f;
        protected float maxShakeStart = 1.5f;
        protected Sequence shakeSequence;

        void Start()
        {
        }

        void Update()
        {
            shakeTimer -= Time.deltaTime;

            if (shakeTimer <= 0.0f)
            {
                shakeTimer = Random.Range(minShakeStart, maxShakeStart);

                if (shakeSequence != null)
                {
                    // Finishing the old sequence first puts the ribbon at its end state before the
                    // next punch starts.
                    shakeSequence.Complete();
                }

                shakeSequence = DOTween.Sequence();

                shakeSequence.Insert(0.0f, ribbon.DOPunchScale(Vector3.one * 0.2f, 0.15f, 10, 1.0f));
                shakeSequence.Insert(0.0f, ribbon.DOPunchRotation(Vector3.forward * 10.0f, 0.5f, 10, 1.0f));
            }
        }
    }
}

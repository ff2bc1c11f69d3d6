/*
 * Spins the wheel without end at four full turns per one-second loop, with in-out easing.
 */
using UnityEngine;
using DG.Tweening;

namespace Follower
{
    public class SpinButtonUI : MonoBehaviour
    {
        public RectTransform wheel;

        private void Start()
        {
            wheel.DORotate(Vector3.forward * 360 * 4, 1, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetLoops(-1);
        }
    }
}

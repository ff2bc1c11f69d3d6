using System.Collections;
using Five;
using UnityEngine;

namespace Follower
{
    /// <summary>
    /// The coins and experience that fly to their counter panel. The amount is already saved when
    /// an effect starts: the effect holds it back in the panel's valueToBeAdded, so the panel shows
    /// the old total, and lets it go frame by frame as the effect lands over duration seconds.
    /// </summary>
    public class CurrencyEffectController : Singleton<CurrencyEffectController>
    {
        public float duration = 1f;

        /// <summary>
        /// from is where the coins start (world position); target may be null (no panel shown),
        /// and then nothing is held back.
        /// </summary>
        public void SpawnCoins(int amount, Vector3 from, PanelCoin target, Color tint)
        {
            Spawn(amount, target);
        }

        public void SpawnExperience(int amount, Vector3 from, PanelExperience target, Color tint)
        {
            Spawn(amount, target);
        }

        private void Spawn(int amount, PanelCurrency target)
        {
            if (target == null || amount == 0)
            {
                return;
            }

            target.valueToBeAdded += amount;
            StartCoroutine(Land(amount, target));
        }

        private IEnumerator Land(long amount, PanelCurrency target)
        {
            long landed = 0;
            float elapsed = 0f;
            while (landed != amount)
            {
                yield return null;

                // A panel unloaded with its scene has nothing left to count down.
                if (target == null)
                {
                    yield break;
                }

                elapsed += Time.deltaTime;
                long nowLanded = elapsed >= duration ? amount : (long)(amount * (elapsed / duration));
                target.valueToBeAdded -= nowLanded - landed;
                landed = nowLanded;
            }
        }
    }
}

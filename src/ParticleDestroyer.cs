/*
 * Returns its object to the Spawner once duration seconds of frame time have passed after each
 * enable.
 */
using System.Collections;
using UnityEngine;
using Five;

public sealed class ParticleDestroyer : MonoBehaviour
{
    #region Properties
    public float duration;
    #endregion

    #region Methods
    private void OnEnable()
    {
        StartCoroutine(UnSpawnCoroutine());
    }
    #endregion

    #region Coroutines
    IEnumerator UnSpawnCoroutine()
    {
        var timer = 0.0f;

        // With a duration of zero or less the loop never yields, so the object is unspawned during
        // OnEnable itself.
        while (timer < duration)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        Spawner.Instance.UnSpawn(gameObject);
    }
    #endregion
}

using Five;
using UnityEngine;

namespace Follower
{
    /// <summary>
    /// Dresses a preview player: the hair and clothes of a cosmetic are made as children named
    /// "hair" and "clothe" of this object, in place of the ones it had.
    /// </summary>
    public class PlayerMeshUpdater : MonoBehaviour
    {
        /// <summary>
        /// An id that is not an outfit cosmetic leaves the player as it is; a cosmetic without a
        /// hair or clothes prefab leaves that part off.
        /// </summary>
        public void UpdateMesh(string cosmeticId)
        {
            Cosmetics.Parts parts = Cosmetics.GetCosmeticPrefab(cosmeticId);
            if (parts == null)
            {
                return;
            }

            ReplacePart(Global.HairGameObjectName, parts.head);
            ReplacePart(Global.ClotheGameObjectName, parts.body);
        }

        private void ReplacePart(string partName, GameObject prefab)
        {
            // The old part is taken out of the hierarchy at once, so a second call in the same
            // frame does not find it again before Destroy takes effect.
            Transform old = transform.Find(partName);
            while (old != null)
            {
                old.gameObject.SetActive(false);
                old.SetParent(null);
                Destroy(old.gameObject);
                old = transform.Find(partName);
            }

            if (prefab == null)
            {
                return;
            }

            GameObject part = Instantiate(prefab, transform);
            part.name = partName;
            part.transform.localPosition = Vector3.zero;
            part.SetLayerRecursively(gameObject.layer);
        }
    }
}

/*
 * Spawn weight for an area: percentage when customPercentage is set, else the floor of X times Z
 * scale, so a scale of 2.5 by 3 gives 7.
 */
using UnityEngine;

namespace Follower
{
    public class FollowerSpawnpoint : MonoBehaviour
    {
        public bool customPercentage;

        public int percentage;

        public GameObject go;

        public int FinalPercentage { 
            get {
                return (customPercentage == false) ? Mathf.FloorToInt((transform.localScale.x * transform.localScale.z)) : percentage;
            }
        }
    }
}

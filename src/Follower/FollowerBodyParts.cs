/*
 * Records the hair and clothing a follower wears, pairing each id with its GameObject. Each setter
 * replaces both values together; the previous object is only dropped from here, not destroyed.
 */
using UnityEngine;

namespace Follower
{
    public class FollowerBodyParts : MonoBehaviour
    {
        GameObject hairGameObject;
        GameObject clotheGameObject;

        string hairId;
        string clotheId;

        public GameObject HairGameObject { get { return hairGameObject; } }

        public GameObject ClotheGameObject { get { return clotheGameObject; } }

        public string HairId { get { return hairId; } }

        public string ClotheId { get { return clotheId; } }

        public void SetHair(string id, GameObject hair)
        {
            hairId = id;
            hairGameObject = hair;
        }

        public void SetClothe(string id, GameObject clothe)
        {
            clotheId = id;
            clotheGameObject = clothe;
        }
    }
}

using Five;
using Follower;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The numbers of the cosmetic ids in Cosmetics' catalogue: each has a player hair and clothes prefab.</summary>
        static readonly int[] CosmeticNumbers =
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29,
            30, 31, 32, 33, 34, 35, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 51, 52, 53,
        };

        /// <summary>
        /// The prefabs GameController loads: the leader, the follower, their meshes and cosmetic parts.
        /// </summary>
        static void RegisterMatchPrefabs()
        {
            EngineLoop.RegisterResource("Players/player", BuildPlayerPrefab);
            EngineLoop.RegisterResource("PlayersMesh/player_1", () => BuildCharacterMesh("player_1", false));
            EngineLoop.RegisterResource("FollowersMesh/follower_1", () => BuildCharacterMesh("follower_1", true));
            EngineLoop.RegisterResource("Followers/follower", BuildFollowerPrefab);
            EngineLoop.RegisterResource("Hairs/Follower/hair_1", () => Part("hair_1"));
            EngineLoop.RegisterResource("Clothes/Follower/clothes_1", () => Part("clothes_1"));
            foreach (int n in CosmeticNumbers)
            {
                string hair = "hair_" + n;
                string clothes = "clothes_" + n;
                EngineLoop.RegisterResource("Hairs/Player/" + hair, () => Part(hair));
                EngineLoop.RegisterResource("Clothes/Player/" + clothes, () => Part(clothes));
            }
        }

        /// <summary>
        /// "Players/player": a leader on the Player layer. Its level table gives the follower count,
        /// collection radius and speed of each level; GameController fills in the speeds from the
        /// remote list, which has one value per level.
        /// </summary>
        static GameObject BuildPlayerPrefab()
        {
            var root = new GameObject("player");
            root.layer = LayerMask.NameToLayer("Player");
            var body = root.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            root.AddComponent<SphereCollider>().radius = 0.5f;
            // The serialized buffer has room for every follower a flow spawns (its default count),
            // so a leader's own crowd never fills it and hides the followers it could take.
            root.AddComponent<DetectionComponent>().colliders = new Collider[1000];
            root.AddComponent<FollowingPlayerComponent>();
            root.AddComponent<GameObjectEntity>();

            var player = root.AddComponent<Player>();
            player.levelUpData = new[]
            {
                Level(0, 1.5f),
                Level(10, 2f),
                Level(25, 2.6f),
                Level(50, 3.3f),
                Level(90, 4.1f),
                Level(150, 5f),
            };
            var nameTag = Build.Ui("nameTag", root.transform);
            nameTag.transform.localPosition = new Vector3(0f, 2.5f, 0f);
            player.backgroundName = Picture("backgroundName", nameTag.transform).gameObject;
            player.textName = Build.Text("textName", nameTag.transform);
            player.circleOpacitySprite = Build.Object<SpriteRenderer>("circleOpacity", root.transform);
            player.circleSprite = Build.Object<SpriteRenderer>("circle", root.transform);
            player.trophy = Build.Object("trophy", root.transform);
            player.trophy.SetActive(false);
            player.skull = Build.Object("skull", root.transform);
            player.skull.SetActive(false);
            player.arrow = Build.Object("arrow", root.transform).transform;
            return root;
        }

        static Player.LevelUpData Level(int minFollowers, float radius)
        {
            return new Player.LevelUpData { minFollowers = minFollowers, radius = radius, percentageFromBaseSpeed = 1f };
        }

        /// <summary>
        /// A body mesh: the root carries the face updater, the child "skin_1" the mesh and its
        /// renderer. A follower's skin also switches the follower between the on- and off-screen
        /// layers as it enters and leaves the view (the leader keeps its Player layer).
        /// </summary>
        static GameObject BuildCharacterMesh(string name, bool isFollower)
        {
            var root = new GameObject(name);
            var skin = Build.Object("skin_1", root.transform);
            skin.AddComponent<MeshFilter>();
            var renderer = skin.AddComponent<MeshRenderer>();
            root.AddComponent<PlayerFaceUpdater>().faceRenderer = renderer;
            if (isFollower)
            {
                skin.AddComponent<FollowerController>();
            }
            return root;
        }

        /// <summary>A hair or clothes part: placeholder art.</summary>
        static GameObject Part(string name)
        {
            return new GameObject(name);
        }

        /// <summary>
        /// "Followers/follower": a follower waiting off-screen with a kinematic body and a trigger
        /// collider until a leader takes it; GameController puts its mesh under it as child 0.
        /// </summary>
        static GameObject BuildFollowerPrefab()
        {
            var root = new GameObject("follower");
            root.layer = LayerMask.NameToLayer("OutsideScreen");
            var body = root.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            var collider = root.AddComponent<SphereCollider>();
            collider.radius = 0.4f;
            collider.isTrigger = true;
            var follower = root.AddComponent<FollowerComponent>();
            follower.rb = body;
            follower.col = collider;
            follower.colliderSize = 0.4f;
            var idle = root.AddComponent<FollowerIdleAnimationComponent>();
            idle.minAnimationTimer = 2f;
            idle.maxAnimationTimer = 5f;
            idle.jumpPower = 0.5f;
            root.AddComponent<FollowerBodyParts>();
            root.AddComponent<GameObjectEntity>();
            return root;
        }

        /// <summary>The gift box GameController places: ChestSystem opens it when the human's circle reaches it.</summary>
        static GameObject BuildChestPrefab()
        {
            return Build.Prefab(() =>
            {
                var root = new GameObject("chest");
                var chest = root.AddComponent<ChestComponent>();
                chest.icon = new Sprite { name = "gift" };
                chest.sfxExplode = new AudioClip { name = "chest_explode" };
                chest.OnCollideWithPlayerEvent = new UnityEvent();
                root.AddComponent<GameObjectEntity>();
                return root;
            });
        }

        /// <summary>The winter event's snowman: SnowmanSystem collects it when the human's circle reaches it.</summary>
        static GameObject BuildSnowmanPrefab()
        {
            return Build.Prefab(() =>
            {
                var root = new GameObject("snowman");
                var snowman = root.AddComponent<SnowmanComponent>();
                snowman.icon = new Sprite { name = "snowman" };
                snowman.sfxExplode = new AudioClip { name = "snowman_explode" };
                root.AddComponent<GameObjectEntity>();
                return root;
            });
        }

        /// <summary>A pooled effect that hands itself back to the Spawner after a while.</summary>
        static GameObject BuildEffectPrefab(string name, bool particle)
        {
            return Build.Prefab(() =>
            {
                var root = new GameObject(name);
                if (particle)
                {
                    root.AddComponent<ParticleDestroyer>().duration = 2f;
                }
                else
                {
                    root.AddComponent<SpawnedParticle>().duration = 1f;
                }
                return root;
            });
        }

        /// <summary>A townsperson: a body walking by velocity, its looks under child 0.</summary>
        static GameObject BuildWandererPrefab()
        {
            return Build.Prefab(() =>
            {
                var root = new GameObject("wanderer");
                var body = root.AddComponent<Rigidbody>();
                body.useGravity = false;
                root.AddComponent<Wanderer>();
                var model = Build.Object("model", root.transform);
                var skin = Build.Object("skin_1", model.transform);
                var renderer = skin.AddComponent<MeshRenderer>();
                model.AddComponent<PlayerMeshUpdater>();
                model.AddComponent<PlayerFaceUpdater>().faceRenderer = renderer;
                return root;
            });
        }
    }
}

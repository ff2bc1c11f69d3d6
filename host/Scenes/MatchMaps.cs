using System.Collections.Generic;
using Follower;
using Follower.Item;
using Unity.Entities;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// A map scene (Level1, Level2, Level3): a walled field of its own size, centred on the
        /// origin, with the spawn areas LevelController shares out (eight player circles, a grid of
        /// follower areas, five chest circles), the props the missions count (walls, trees, chairs,
        /// corners), and townspeople walking across it.
        /// </summary>
        static void BuildMap(int variant)
        {
            // Half the width (x) and depth (z) of each map's field.
            float halfX = new[] { 30f, 35f, 40f }[variant];
            float halfZ = new[] { 30f, 35f, 30f }[variant];

            var level = Build.Object<LevelController>("LevelController");

            // Eight player circles on a ring: all players start on the rim of one (Classic), each
            // at its own centre (Stay), or at one chosen at random (Solo). Revive looks for a free one.
            float ring = Mathf.Min(halfX, halfZ) * 0.55f;
            for (int i = 0; i < 8; i++)
            {
                float angle = i * Mathf.PI / 4f;
                level.playersSpawnerPosition.Add(new LevelController.PlayerSpawnerPosition
                {
                    center = new Vector3(Mathf.Sin(angle) * ring, 0f, Mathf.Cos(angle) * ring),
                    radius = 5f,
                });
            }

            // A 3 × 3 grid of follower areas; each area's spawn point weighs its share by its size.
            var areas = Build.Object("FollowerSpawnpoints", level.transform);
            float width = (2f * halfX - 8f) / 3f;
            float depth = (2f * halfZ - 8f) / 3f;
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    var center = new Vector3(-halfX + 4f + width * (column + 0.5f), 0f, -halfZ + 4f + depth * (row + 0.5f));
                    var spawnpoint = Build.Object<FollowerSpawnpoint>("FollowerSpawnpoint", areas.transform);
                    spawnpoint.transform.position = center;
                    spawnpoint.transform.localScale = new Vector3(width, 1f, depth);
                    level.followersSpawnerPosition.Add(new LevelController.FollowersSpawnerPosition
                    {
                        center = center,
                        width = width,
                        height = depth,
                        spawnpoint = spawnpoint,
                    });
                }
            }

            foreach (var point in new[] { new Vector2(0f, 0f), new Vector2(0.6f, 0.6f), new Vector2(-0.6f, 0.6f), new Vector2(0.6f, -0.6f), new Vector2(-0.6f, -0.6f) })
            {
                level.chestsSpawnerPosition.Add(new LevelController.ChestSpawnerPosition
                {
                    center = new Vector3(point.x * halfX, 0f, point.y * halfZ),
                    radius = 3f,
                });
            }

            BuildBorders(level.transform, halfX, halfZ);
            BuildProps(level.transform, halfX, halfZ);
            BuildWanderers(level.transform, halfX, halfZ);
        }

        /// <summary>
        /// The four edges: colliders on the Border layer that bots keep away from, each named
        /// "Borders" as a fleeing bot's ray looks for.
        /// </summary>
        static void BuildBorders(Transform parent, float halfX, float halfZ)
        {
            var bounds = Build.Object("Bounds", parent);
            int layer = LayerMask.NameToLayer("Border");
            var edges = new[]
            {
                (new Vector3(0f, 1f, halfZ + 0.5f), new Vector3(2f * halfX + 2f, 2f, 1f)),
                (new Vector3(0f, 1f, -halfZ - 0.5f), new Vector3(2f * halfX + 2f, 2f, 1f)),
                (new Vector3(halfX + 0.5f, 1f, 0f), new Vector3(1f, 2f, 2f * halfZ + 2f)),
                (new Vector3(-halfX - 0.5f, 1f, 0f), new Vector3(1f, 2f, 2f * halfZ + 2f)),
            };
            foreach (var (center, size) in edges)
            {
                var edge = Build.Object("Borders", bounds.transform);
                edge.layer = layer;
                edge.transform.position = center;
                edge.AddComponent<BoxCollider>().size = size;
            }
        }

        /// <summary>
        /// The mission props, placed by the map's size: walls that fall when tipped, trees, chairs
        /// and the four corners. Each has a renderer, so it changes layers as it enters and leaves
        /// the view.
        /// </summary>
        static void BuildProps(Transform parent, float halfX, float halfZ)
        {
            var props = Build.Object("Props", parent);

            var wallPlaces = new[] { new Vector2(-0.3f, 0.1f), new Vector2(0.3f, -0.1f), new Vector2(0.1f, 0.35f), new Vector2(-0.1f, -0.35f), new Vector2(0.75f, 0.2f), new Vector2(-0.75f, -0.2f) };
            for (int i = 0; i < wallPlaces.Length; i++)
            {
                var wall = Prop<Wall>("Wall", props.transform, new Vector3(wallPlaces[i].x * halfX, 1f, wallPlaces[i].y * halfZ), new Vector3(4f, 2f, 0.5f));
                wall.transform.rotation = Quaternion.Euler(0f, i % 2 == 0 ? 0f : 90f, 0f);
                wall.direction = Wall.Direction.x;
                wall.hitByPlayerDistanceTresholdPercentage = 100f;
                wall.gameObject.AddComponent<GameObjectEntity>();
            }

            var treePlaces = new[] { new Vector2(-0.45f, 0.45f), new Vector2(0.45f, 0.45f), new Vector2(-0.45f, -0.45f), new Vector2(0.45f, -0.45f), new Vector2(0f, 0.7f), new Vector2(0f, -0.7f), new Vector2(0.7f, 0f), new Vector2(-0.7f, 0f) };
            foreach (var place in treePlaces)
            {
                var tree = Build.Object<Follower.Tree>("Tree", props.transform);
                tree.transform.position = new Vector3(place.x * halfX, 0f, place.y * halfZ);
                tree.gameObject.AddComponent<Rigidbody>().isKinematic = true;
                tree.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
                tree.hitByPlayerDistanceTresholdPercentage = 100f;
                // The crown carries the renderer, so the tree's visibility is handled there.
                var crown = Build.Object("Crown", tree.transform);
                crown.transform.localPosition = new Vector3(0f, 2f, 0f);
                crown.AddComponent<MeshFilter>();
                crown.AddComponent<MeshRenderer>();
            }

            var chairPlaces = new[] { new Vector2(0.2f, 0.2f), new Vector2(-0.2f, -0.2f), new Vector2(0.2f, -0.55f), new Vector2(-0.55f, 0.2f), new Vector2(0.55f, 0.55f), new Vector2(-0.2f, 0.6f) };
            foreach (var place in chairPlaces)
            {
                var chair = Prop<Chair>("Chair", props.transform, new Vector3(place.x * halfX, 0.5f, place.y * halfZ), new Vector3(1f, 1f, 1f));
                chair.hitByPlayerDistanceTresholdPercentage = 100f;
                chair.gameObject.AddComponent<SleepStart>();
            }

            var cornerPlaces = new[] { new Vector2(1f, 1f), new Vector2(-1f, 1f), new Vector2(1f, -1f), new Vector2(-1f, -1f) };
            foreach (var place in cornerPlaces)
            {
                var corner = Build.Object<MapCorner>("MapCorner", props.transform);
                corner.transform.position = new Vector3(place.x * (halfX - 3f), 0f, place.y * (halfZ - 3f));
                var area = corner.gameObject.AddComponent<BoxCollider>();
                area.size = new Vector3(6f, 2f, 6f);
                area.isTrigger = true;
            }
        }

        /// <summary>A prop with a body, a box collider and a renderer on its own object.</summary>
        static T Prop<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : MissionItem
        {
            var prop = Build.Object(name, parent);
            prop.transform.position = position;
            prop.AddComponent<Rigidbody>().isKinematic = true;
            prop.AddComponent<BoxCollider>().size = size;
            prop.AddComponent<MeshFilter>();
            prop.AddComponent<MeshRenderer>();
            return prop.AddComponent<T>();
        }

        /// <summary>
        /// Townspeople walking the length of the field (the 41.5 units a wanderer walks) along both
        /// sides: spawners at the near end face forward, those at the far end are turned to walk back.
        /// </summary>
        static void BuildWanderers(Transform parent, float halfX, float halfZ)
        {
            var manager = Build.Object<WandererManager>("WandererManager", parent);
            manager.minDelaySpawn = 3f;
            manager.maxDelaySpawn = 6f;
            manager.wandererPrefab = BuildWandererPrefab();
            manager.wandererContainer = Build.Object("Wanderers", parent);
            var spawners = new List<GameObject>();
            float end = 41.5f / 2f;
            foreach (float x in new[] { -halfX + 2f, halfX - 2f })
            {
                var near = Build.Object("WandererSpawner", manager.transform);
                near.transform.position = new Vector3(x, 0f, -end);
                spawners.Add(near);
                var far = Build.Object("WandererSpawner", manager.transform);
                far.transform.position = new Vector3(x, 0f, end);
                // A half turn about y, given exactly so that its angle reads 180, as the manager checks.
                far.transform.localRotation = new Quaternion(0f, 1f, 0f, 0f);
                spawners.Add(far);
            }
            manager.spawners = spawners.ToArray();
        }
    }
}

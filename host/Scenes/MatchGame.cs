using System.Collections.Generic;
using Five;
using Follower;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Game": the match controller (it loads the map and the mode's flow), the camera rig, the
        /// full-screen touch area that steers the human, the bots' manager, the missions, the
        /// effect pool and the winter event's snowmen.
        /// </summary>
        static void BuildGame()
        {
            var gameObject = Build.Object("GameController");
            var light = Build.Object("Directional Light");
            light.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
            var game = gameObject.AddComponent<GameController>();
            game.chestPrefab = BuildChestPrefab();
            game.directionalLight = light.transform;

            // The camera looks down on the player from behind; the rig turns by the match's view
            // yaw and scales with the player.
            var rig = Build.Object<CameraController>("CameraRig");
            var camera = Build.Object<Camera>("Main Camera", rig.transform);
            camera.gameObject.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0f, 18f, -10f);
            camera.transform.localRotation = Quaternion.Euler(60f, 0f, 0f);
            rig.mainCamera = camera;

            var canvas = Build.Ui("Canvas");
            // A clear image stretched over the whole screen catches the finger.
            var touchArea = Build.Ui("TouchArea", canvas.transform);
            var area = (RectTransform)touchArea.transform;
            area.anchorMin = Vector2.zero;
            area.anchorMax = Vector2.one;
            touchArea.AddComponent<Image>().color = Color.clear;
            var touch = touchArea.AddComponent<TouchController>();
            var trigger = touchArea.AddComponent<EventTrigger>();
            Entry(trigger, EventTriggerType.BeginDrag, touch.OnBeginDrag);
            Entry(trigger, EventTriggerType.Drag, touch.OnDrag);
            Entry(trigger, EventTriggerType.EndDrag, touch.OnRelease);
            Entry(trigger, EventTriggerType.PointerUp, touch.OnRelease);

            var npcManager = Build.Object<NPCManager>("NPCManager");
            npcManager.npcTargets = new[] { 0, 1, 2 };
            Build.Object<MissionManager>("MissionManager");

            var spawner = Build.Object<Spawner>("Spawner");
            spawner.pools = new List<Spawner.Pool>
            {
                new Spawner.Pool { key = "heart", prefab = BuildEffectPrefab("heart", false) },
                new Spawner.Pool { key = "broken_heart", prefab = BuildEffectPrefab("broken_heart", false) },
                new Spawner.Pool { key = "chest_explode", prefab = BuildEffectPrefab("chest_explode", true) },
                new Spawner.Pool { key = "snowman_explode", prefab = BuildEffectPrefab("snowman_explode", true) },
            };

            // Built after GameController, whose instance it subscribes to when it wakes.
            var snowmen = Build.Object<EventSnowmanController>("EventSnowmanController");
            snowmen.eventId = "winter_2018";
            snowmen.prefab = BuildSnowmanPrefab();
            snowmen.snowmanSpawnpoint = new List<EventSnowmanController.SnowmanSpawnerPosition>();
            for (int i = 0; i < 12; i++)
            {
                // Twelve places on two rings around the middle of the map, within every map's bounds.
                float angle = i * Mathf.PI / 6f;
                float distance = i % 2 == 0 ? 8f : 16f;
                snowmen.snowmanSpawnpoint.Add(new EventSnowmanController.SnowmanSpawnerPosition
                {
                    center = new Vector3(Mathf.Sin(angle) * distance, 0f, Mathf.Cos(angle) * distance),
                    radius = 2f,
                });
            }
        }

        static void Entry(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> call)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            UnityEventTools.AddPersistentListener(entry.callback, call);
            trigger.triggers.Add(entry);
        }
    }
}

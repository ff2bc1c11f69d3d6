/*
 * Builds the "DailyChallenge" and "EventReward" scenes from code and registers each builder under
 * its scene name. Each builder makes a root holding its controller, sets up three sample players
 * through EventSamplePlayers, and adds buttons whose persistent listeners call controller methods.
 * It also adds named panels and a CanvasGroup on each fading part. Build.Fill runs last, so it
 * keeps every field assigned before it and only puts blank objects into the fields still unset.
 */
using Follower;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterEvents()
        {
            EngineLoop.RegisterScene("DailyChallenge", BuildDailyChallenge);
            EngineLoop.RegisterScene("EventReward", BuildEventReward);
        }

        /// <summary>
        /// The three sample players the reward screens dress and drop in: each an object with the idle
        /// hop (its first child is the mesh the hop moves) whose mesh holds the face.
        /// </summary>
        static void EventSamplePlayers(Transform parent, out PlayerMeshUpdater[] meshes, out PlayerFaceUpdater[] faces, out PlayerRadiusDrawer circle)
        {
            var players = Build.Object("Players", parent);
            meshes = new PlayerMeshUpdater[3];
            faces = new PlayerFaceUpdater[3];
            for (int i = 0; i < meshes.Length; i++)
            {
                var idle = Build.Object<FollowerIdleAnimationComponent>("Player" + (i + 1), players.transform);
                // Spreads the players across the parent: i = 0, 1, 2 gives x = -1.5, 0 and 1.5, so
                // the middle player sits on the parent's origin.
                idle.transform.localPosition = new Vector3((i - 1) * 1.5f, 0f, 0f);
                idle.minAnimationTimer = 2f;
                idle.maxAnimationTimer = 4f;
                // Mesh is the first child added to the idle object, so it is the first child that
                // the idle hop moves.
                meshes[i] = Build.Object<PlayerMeshUpdater>("Mesh", idle.transform);
                faces[i] = Build.Object<PlayerFaceUpdater>("Face", meshes[i].transform);
                // Sets faceRenderer directly to a MeshRenderer on the Face object itself.
                faces[i].faceRenderer = faces[i].gameObject.AddComponent<MeshRenderer>();
            }
            // Fill runs before radius is set, so it only adds blanks for the other unset
            // references. The radius of 1.5 equals the spacing between neighbouring players.
            circle = Build.Fill(Build.Object<PlayerRadiusDrawer>("Circle", players.transform));
            circle.radius = 1.5f;
        }

        /// <summary>A panel holding the buttons that show together.</summary>
        static RectTransform EventPanel(string name, Transform parent)
        {
            // The cast holds because Build.Ui always creates a RectTransform. Panels get no
            // graphic here; the builders add a CanvasGroup to them separately.
            return (RectTransform)Build.Ui(name, parent).transform;
        }

        /// <summary>"DailyChallenge": today's holiday mission, its giftbox and the coin counter.</summary>
        static void BuildDailyChallenge()
        {
            var root = Build.Ui("DailyChallenge");
            var controller = root.AddComponent<DailyChallengeController>();

            // The out arguments write the three arrays and the circle straight into the
            // controller's fields.
            EventSamplePlayers(root.transform, out controller.playerMeshes, out controller.playerFaces, out controller.playerCircleRadius);

            // Build.Button puts the Button on a Ui object, so its transform is a RectTransform. A
            // tap calls controller.Back through a persistent listener.
            controller.buttonBack = (RectTransform)Build.Button("Back", root.transform, controller.Back).transform;
            controller.panelCoins = (RectTransform)CoinPanel("Coins", root.transform).transform;

            // Buttons sit inside their panel so one CanvasGroup fades them together. Game.Tap's
            // Reachable check walks up through the parents, so a panel group with blocksRaycasts
            // off makes its buttons untappable.
            controller.panelButtonSkipAndPlay = EventPanel("PanelSkipAndPlay", root.transform);
            Build.Button("Skip", controller.panelButtonSkipAndPlay, controller.SkipMission);
            Build.Button("Play", controller.panelButtonSkipAndPlay, controller.PlayNow);
            controller.panelButtonOpenNow = EventPanel("PanelOpenNow", root.transform);
            Build.Button("Open", controller.panelButtonOpenNow, controller.OpenNow);
            controller.panelButtonRefreshMission = EventPanel("PanelRefreshMission", root.transform);
            Build.Button("Refresh", controller.panelButtonRefreshMission, controller.RefreshMission);
            controller.panelButtonOkay = EventPanel("PanelOkay", root.transform);
            Build.Button("Okay", controller.panelButtonOkay, controller.Okay);

            // Mission, Status and Progress share the bubble's CanvasGroup. When that alpha is 0,
            // Game.Show's Visible check leaves these texts out.
            controller.panelBubble = EventPanel("PanelBubble", root.transform);
            controller.textMission = Build.Text("Mission", controller.panelBubble);
            controller.textStatus = Build.Text("Status", controller.panelBubble);
            controller.sliderPercentage = Build.Ui<Slider>("Progress", controller.panelBubble);

            controller.panelTimer = EventPanel("PanelTimer", root.transform);
            controller.textTimer = Build.Text("Timer", controller.panelTimer);

            controller.panelCoinReward = EventPanel("PanelCoinReward", root.transform);
            controller.panelCoinRewardAmount = EventPanel("PanelCoinRewardAmount", controller.panelCoinReward);
            controller.textCoinRewardAmount = Build.Text("CoinRewardAmount", controller.panelCoinRewardAmount);

            controller.panelGiftbox = EventPanel("PanelGiftbox", root.transform);
            // GiftboxTop is nested in the giftbox panel, so a zero scale on the panel also hides
            // it.
            controller.iconGiftboxTop = EventPanel("GiftboxTop", controller.panelGiftbox);

            // A CanvasGroup on each panel it fades, as the scene has them.
            controller.canvasGroupButtonBack = controller.buttonBack.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupPanelCoins = controller.panelCoins.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupSkilAndPlay = controller.panelButtonSkipAndPlay.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupOpenNow = controller.panelButtonOpenNow.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupRefreshMission = controller.panelButtonRefreshMission.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupOkay = controller.panelButtonOkay.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupBubble = controller.panelBubble.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupTimer = controller.panelTimer.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupCoinReward = controller.panelCoinReward.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupCoinRewardAmount = controller.panelCoinRewardAmount.gameObject.AddComponent<CanvasGroup>();
            // Every field assigned up to here already has a value, so the Fill that follows skips
            // these fields and does not replace them.
            controller.canvasGroupPanelGiftbox = controller.panelGiftbox.gameObject.AddComponent<CanvasGroup>();

            // The rest (overlay, particles, light spot, player image, spawn points, the reward and
            // countdown captions, sounds) are blank placeholders.
            Build.Fill(controller);
        }

        /// <summary>"EventReward": an active event's reward on the sample players, its mission and progress.</summary>
        static void BuildEventReward()
        {
            var root = Build.Ui("EventReward");
            var controller = root.AddComponent<EventRewardController>();

            EventSamplePlayers(root.transform, out controller.playerMeshes, out controller.playerFaces, out controller.playerCircleRadius);

            controller.buttonBack = (RectTransform)Build.Button("Back", root.transform, controller.Back).transform;
            controller.panelCoins = (RectTransform)CoinPanel("Coins", root.transform).transform;
            // Previous and Next sit directly under the root, and each gets its own CanvasGroup
            // below, so either one can be hidden without the other.
            controller.buttonPreviousEvent = (RectTransform)Build.Button("Previous", root.transform, controller.PreviousReward).transform;
            controller.buttonNextEvent = (RectTransform)Build.Button("Next", root.transform, controller.NextReward).transform;
            controller.buttonBuy = (RectTransform)Build.Button("Buy", root.transform, controller.BuyReward).transform;
            controller.buttonPlay = (RectTransform)Build.Button("Play", root.transform, controller.PlayEvent).transform;
            // Checkmark is a plain panel with no click handler. Game.Tap cannot press it, and
            // Game.Show does not list it among the buttons.
            controller.buttonCheckmark = EventPanel("Checkmark", root.transform);
            // Starting with the text "Complete" makes Show list this caption while it is visible.
            // Texts left empty are skipped by Show.
            controller.textComplete = Build.Text("Complete", root.transform, "Complete");

            controller.panelBubble = EventPanel("PanelBubble", root.transform);
            controller.textMission = Build.Text("Mission", controller.panelBubble);
            controller.textPercentage = Build.Text("Percentage", controller.panelBubble);
            controller.sliderPercentage = Build.Ui<Slider>("Progress", controller.panelBubble);
            // The event icon is a RawImage in the bubble, so it fades with the bubble's group.
            controller.icon = Build.Ui<RawImage>("Icon", controller.panelBubble);

            controller.canvasGroupButtonBack = controller.buttonBack.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupPanelCoins = controller.panelCoins.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupPreviousEvent = controller.buttonPreviousEvent.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupNextEvent = controller.buttonNextEvent.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupButtonBuy = controller.buttonBuy.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupButtonPlay = controller.buttonPlay.gameObject.AddComponent<CanvasGroup>();
            controller.canvasGroupCheckmark = controller.buttonCheckmark.gameObject.AddComponent<CanvasGroup>();
            // This is the last assigned group; everything assigned so far survives the Fill that
            // follows.
            controller.canvasGroupBubble = controller.panelBubble.gameObject.AddComponent<CanvasGroup>();

            // The rest (overlay, event timer, price) are blank placeholders.
            Build.Fill(controller);
        }
    }
}

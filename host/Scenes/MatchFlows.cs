using Follower;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The game-mode prefabs GameController loads by the saved mode. Each carries its own
        /// flow controller and the match screen it drives.
        /// </summary>
        static void RegisterFlows()
        {
            EngineLoop.RegisterResource("GameModes/classic", BuildClassicFlow);
            EngineLoop.RegisterResource("GameModes/solo", BuildSoloFlow);
            EngineLoop.RegisterResource("GameModes/stay", BuildStayFlow);
        }

        /// <summary>
        /// "GameModes/classic": eight players (the remote count), a few hundred followers, the
        /// live ranking, arrows to opponents out of view, kill announcements and the revive panel.
        /// </summary>
        static GameObject BuildClassicFlow()
        {
            var root = Build.Ui("classic");
            var flow = root.AddComponent<ClassicFlowController>();
            flow.totalFollowersCount = 200;
            BuildFlowScreen(flow, root.transform);
            BuildRanking(flow, root.transform);
            BuildKillAnnouncement(flow, root.transform);

            var revive = Panel("Revive", root.transform, out var reviveGroup);
            flow.panelRevive = revive;
            flow.canvasGroupPanelRevive = reviveGroup;
            flow.iconReviveCircle = Picture("ReviveCircle", revive);
            flow.panelReviveWatchAds = Rect("WatchAds", revive);
            Build.Button("ReviveByAd", flow.panelReviveWatchAds, flow.OnReviveByAdsClicked);
            flow.panelReviveCoins = Rect("Coins", revive);
            Build.Button("ReviveByCoins", flow.panelReviveCoins, flow.OnReviveByCoinClicked);
            flow.textReviveCoinsAmount = Build.Text("Amount", flow.panelReviveCoins);
            Build.Button("NoThanks", revive, flow.OnReviveNoThanksClicked);

            Build.Fill(flow);
            return root;
        }

        /// <summary>"GameModes/solo": one player gathering followers against the clock, with a progress bar and the best score.</summary>
        static GameObject BuildSoloFlow()
        {
            var root = Build.Ui("solo");
            var flow = root.AddComponent<SoloFlowController>();
            flow.totalFollowersCount = 300;
            BuildFlowScreen(flow, root.transform);
            var progress = Rect("Progress", root.transform);
            flow.textProgress = Build.Text("Followers", progress);
            flow.textBestProgress = Build.Text("Best", progress);
            flow.slider = Build.Ui<Slider>("Slider", progress);
            Build.Fill(flow);
            return root;
        }

        /// <summary>"GameModes/stay": eight players in a timed round where every leader can take from every other.</summary>
        static GameObject BuildStayFlow()
        {
            var root = Build.Ui("stay");
            var flow = root.AddComponent<StayFlowController>();
            flow.totalFollowersCount = 200;
            flow.totalPlayers = 8;
            BuildFlowScreen(flow, root.transform);
            BuildRanking(flow, root.transform);
            BuildKillAnnouncement(flow, root.transform);
            Build.Fill(flow);
            return root;
        }

        /// <summary>
        /// What every mode shows: the warm-up count, the time-left alert, the drag tutorial, the
        /// round timer and the size up and down icons.
        /// </summary>
        static void BuildFlowScreen(GameFlowController flow, Transform root)
        {
            var warmUp = Panel("WarmUp", root, out var warmUpGroup);
            Wire(flow, "panelWarmUp", warmUp);
            Wire(flow, "canvasGroupWarmUp", warmUpGroup);
            Wire(flow, "textWarmUpTimer", Build.Text("WarmUpTimer", warmUp));

            var endTimer = Panel("EndTimer", root, out var endGroup);
            Wire(flow, "panelEndTimer", endTimer);
            Wire(flow, "canvasGroupEnd", endGroup);
            Wire(flow, "textEndTimer", Build.Text("EndTimer", endTimer));

            var tutorial = Panel("Tutorial", root, out var tutorialGroup);
            Wire(flow, "panelTutorial", tutorial);
            Wire(flow, "canvasGroupTutorial", tutorialGroup);
            var arrow = Panel("Arrow", tutorial, out var arrowGroup);
            Picture("Image", arrow);
            Wire(flow, "iconArrow", arrow);
            Wire(flow, "canvasGroupArrow", arrowGroup);
            var hand = Panel("Hand", tutorial, out var handGroup);
            Picture("Image", hand);
            Wire(flow, "iconHand", hand);
            Wire(flow, "canvasGroupHand", handGroup);

            Wire(flow, "textGameTimer", Build.Text("GameTimer", root));

            var sizeUp = Panel("SizeUp", root, out var sizeUpGroup);
            Picture("Image", sizeUp);
            sizeUp.gameObject.SetActive(false);
            Wire(flow, "iconSizeUp", sizeUp);
            Wire(flow, "canvasGroupSizeUp", sizeUpGroup);
            var sizeDown = Panel("SizeDown", root, out var sizeDownGroup);
            Picture("Image", sizeDown);
            sizeDown.gameObject.SetActive(false);
            Wire(flow, "iconSizeDown", sizeDown);
            Wire(flow, "canvasGroupSizeDown", sizeDownGroup);

            // Read from the first entry: a short alert at 30 s, then the last 10 s counted down.
            Wire(flow, "showTimeLeftAt", new[] { 30f, 10f });
        }

        /// <summary>
        /// The kill count, the live top five (no more rows than players), the human's own row when
        /// out of the top, and the arrows to opponents out of view.
        /// </summary>
        static void BuildRanking(GameFlowController flow, Transform root)
        {
            Wire(flow, "textKillCount", Build.Text("KillCount", root));
            var ranking = Rect("Ranking", root);
            var rows = new RankUI[5];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = RankRow("Rank" + (i + 1), ranking);
            }
            Wire(flow, "topRanks", rows);
            Wire(flow, "playerRank", RankRow("PlayerRank", ranking));

            Wire(flow, "panelPlayerNavigation", Rect("PlayerNavigation", root));
            Wire(flow, "navigationPrefab", Build.Prefab(() =>
            {
                var arrow = Build.Ui<NavigationUI>("Navigation");
                arrow.arrow = Picture("Arrow", arrow.transform);
                arrow.textName = Build.Text("Name", arrow.transform);
                return arrow.gameObject;
            }));
        }

        static RankUI RankRow(string name, Transform parent)
        {
            var row = Build.Ui<RankUI>(name, parent);
            row.textPosition = Build.Text("Position", row.transform);
            row.textName = Build.Text("Name", row.transform);
            row.textFollowers = Build.Text("Followers", row.transform);
            row.highlight = Picture("Highlight", row.transform).gameObject;
            return row;
        }

        /// <summary>The banner shown when the human eliminates someone; hidden until then.</summary>
        static void BuildKillAnnouncement(GameFlowController flow, Transform root)
        {
            var panel = Build.Ui("KillAnnouncement", root);
            Wire(flow, "killAnnouncementPanel", panel);
            var background = Picture("Background", panel.transform);
            background.gameObject.SetActive(false);
            Wire(flow, "killAnnouncementBackground", background);
            var titles = new TextMeshProUGUI[2];
            for (int i = 0; i < titles.Length; i++)
            {
                titles[i] = Build.Text(i == 0 ? "Title" : "TitleShadow", panel.transform);
                titles[i].gameObject.SetActive(false);
            }
            Wire(flow, "killAnnouncementTextTitles", titles);
            var value = Build.Text("Value", panel.transform);
            value.gameObject.SetActive(false);
            Wire(flow, "killAnnouncementTextValue", value);
            // One title per kill count, up to every opponent of an eight-player round.
            Wire(flow, "killAnnouncements", new[] { "ELIMINATED!", "DOUBLE KILL!", "TRIPLE KILL!", "QUADRA KILL!", "PENTA KILL!", "HEXA KILL!", "LEGENDARY!" });
        }
    }
}

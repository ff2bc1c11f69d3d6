/*
 * Builds the Classic and Solo result screens and the gift box screen as UI hierarchies. Each
 * screen builder makes a root UI object, adds its controller, sets a fresh UserInterface object on
 * it and then fills that object's fields with child rects, texts and buttons. Each button is wired
 * through ButtonRect to a method of the controller on the same root. The small helpers build
 * repeated pieces: captioned items, rewards, ranking rows and decorated buttons. Build.Fill is
 * called on the controller once its fields are set, and only the Classic screen hides parts
 * afterwards.
 */
using Follower;
using UnityEngine;
using UnityEngine.UI;
using ClassicUi = Follower.ResultClassicController.UserInterface;
using SoloUi = Follower.ResultSoloController.UserInterface;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "ResultClassic", loaded over a Classic or Stay match: both layouts (the win or lose badge
        /// with rank and kills, and the ranking list), the rewards, the level and coin counters,
        /// and the buttons of the reward, the tutorial reward and the way out.
        /// </summary>
        static void BuildResultClassic()
        {
            var root = Build.Ui("ResultClassic");
            // The controller is added before any button is built, so each onClick below can bind
            // to this instance's methods.
            var result = root.AddComponent<ResultClassicController>();
            var ui = new ClassicUi();
            result.userInterface = ui;
            ui.background = Picture("Background", root.transform);
            ui.topBar = Rect("TopBar", root.transform);
            ui.playerExperience = ExperiencePanel("Experience", ui.topBar);
            ui.playerCoin = Build.Rect(CoinPanel("Coins", ui.topBar));

            var one = new ClassicUi.TypeOne();
            ui.typeOne = one;
            one.itself = Rect("TypeOne", root.transform);
            one.status = Rect("Status", one.itself);
            // The win and lose texts are kept as GameObjects to be shown or hidden, while
            // statusLoseBy keeps the Text itself so it can be written to.
            one.statusWin = Build.Text("Win", one.status, "WINNER!").gameObject;
            one.particleWin = Build.Ui("ParticleWin", one.status);
            one.statusLose = Build.Text("Lose", one.status, "GAME OVER").gameObject;
            one.statusLoseBy = Build.Text("KilledBy", one.status);
            one.itemRank = ClassicItem("Rank", one.itself, "Rank");
            one.itemKill = ClassicItem("Kill", one.itself, "Kills");
            one.rewardCoins = ClassicReward("RewardCoins", one.itself, "Coins");
            one.rewardExperience = ClassicReward("RewardExperience", one.itself, "Experience");

            var two = new ClassicUi.TypeTwo();
            ui.typeTwo = two;
            two.itself = Rect("TypeTwo", root.transform);
            two.textRank = Build.Text("RankTitle", two.itself);
            two.particleWin = Build.Ui("ParticleWin", two.itself);
            // The cast assumes Build.Ui gives the object a RectTransform. The list keeps that
            // rect, a Rows container and its own row prefab.
            var list = Build.Ui<RankResultUIController>("RankList", two.itself);
            list.itself = (RectTransform)list.gameObject.transform;
            list.container = Rect("Rows", list.gameObject.transform);
            list.rankResultUIPrefab = BuildRankResultRow();
            two.rankResultUIController = list;
            // This layout reuses the item and reward helpers, so its kill count and rewards have
            // the same caption-then-value shape as in TypeOne.
            two.killCount = ClassicItem("Kill", two.itself, "Kills");
            two.rewardExperience = ClassicReward("RewardExperience", two.itself, "Experience");
            two.rewardCoins = ClassicReward("RewardCoins", two.itself, "Coins");

            var bottom = Rect("BottomBar", root.transform);
            // ButtonRect runs first and wires the click, then SpinButton adds the wheel to that
            // same rect and returns it unchanged.
            ui.buttonFreeSpin = SpinButton(ButtonRect("FreeSpin", bottom, result.FreeSpin));
            ui.buttonDoubleReward = DoubleButton(ButtonRect("DoubleReward", bottom, result.DoubleReward));
            ui.buttonContinue = ButtonRect("Continue", bottom, result.Continue);
            ui.buttonPlayAgain = ButtonRect("PlayAgain", bottom, result.PlayAgain);

            // The tutorial has its own copies of the spin and double buttons, wired to the
            // Tutorial methods rather than the regular ones.
            ui.tutorial = Build.Ui("Tutorial", root.transform);
            ui.overlayTutorial = Build.Ui<CanvasGroup>("Overlay", ui.tutorial.transform);
            ui.buttonFreeSpinTutorial = ButtonRect("TutorialFreeSpin", ui.tutorial.transform, result.TutorialFreeSpin);
            ui.buttonDoubleRewardTutorial = ButtonRect("TutorialDoubleReward", ui.tutorial.transform, result.TutorialDoubleReward);
            ui.iconHand = Rect("Hand", ui.tutorial.transform);
            // Fill runs while everything is still active; the hiding below comes after it.
            Build.Fill(result);

            // Both layouts and the tutorial wait hidden until the screen shows one of them.
            one.itself.gameObject.SetActive(false);
            two.itself.gameObject.SetActive(false);
            ui.tutorial.SetActive(false);
        }

        /// <summary>An item of the Classic result: its caption first, as the screen relabels the first text under it.</summary>
        static ClassicUi.Item ClassicItem(string name, Transform parent, string caption)
        {
            // The item's rect is made first so that both texts are its children. The caption text
            // is not stored: only the value is kept on the item.
            var item = new ClassicUi.Item { itself = Rect(name, parent) };
            Build.Text("Caption", item.itself, caption);
            item.numberValue = Build.Text("Value", item.itself);
            return item;
        }

        static ClassicUi.Reward ClassicReward(string name, Transform parent, string caption)
        {
            // This has the same shape as ClassicItem, except that the second text is stored as the
            // amount.
            var reward = new ClassicUi.Reward { itself = Rect(name, parent) };
            Build.Text("Caption", reward.itself, caption);
            reward.textAmount = Build.Text("Amount", reward.itself);
            return reward;
        }

        /// <summary>One row of the ranking list: position, name, followers and the winner or dead badge.</summary>
        static GameObject BuildRankResultRow()
        {
            // The returned object is the row's GameObject, not the RankResultUI component, because
            // rankResultUIPrefab is set from this result.
            return Build.Prefab(() =>
            {
                // Each row keeps its own rect plus the texts and badges named in the summary, all
                // as direct children of the row.
                var row = Build.Ui<RankResultUI>("RankResult");
                row.itself = (RectTransform)row.gameObject.transform;
                row.background = Picture("Background", row.transform);
                row.numberValue = Build.Text("Position", row.transform);
                row.nameValue = Build.Text("Name", row.transform);
                row.scoreValue = Build.Text("Followers", row.transform);
                row.statusWin = Rect("Winner", row.transform);
                row.statusDead = Rect("Dead", row.transform);
                return row.gameObject;
            });
        }

        /// <summary>
        /// "ResultSolo", loaded over a Solo round: the followers gathered counting up, the progress
        /// bar with a mark at each reward threshold, the level panel, the rewards and the buttons.
        /// </summary>
        static void BuildResultSolo()
        {
            var root = Build.Ui("ResultSolo");
            var result = root.AddComponent<ResultSoloController>();
            var ui = new SoloUi();
            result.userInterface = ui;
            ui.background = Picture("Background", root.transform);
            ui.topBar = Rect("TopBar", root.transform);
            ui.playerLevel = ExperiencePanel("Experience", ui.topBar);
            ui.textTimesUp = Rect("TimesUp", root.transform);

            // The progress block nests Progress, then Bar, then Points, then Point, and each
            // level's rect is a child of the level above it.
            var progress = new SoloUi.Progress { itself = Rect("Progress", root.transform) };
            ui.progress = progress;
            progress.textValue = Build.Text("Followers", progress.itself);
            var bar = new SoloUi.Progress.Bar { itself = Rect("Bar", progress.itself) };
            progress.bar = bar;
            // The bar is given a fixed size of 600 by 40 before its slider and points are added
            // under it.
            bar.itself.sizeDelta = new Vector2(600f, 40f);
            bar.slider = Build.Ui<Slider>("Slider", bar.itself);
            var points = new SoloUi.Progress.Bar.PointOfInterest { itself = Rect("Points", bar.itself) };
            bar.pointOfInterest = points;
            // There are three points, named from their index plus one: i = 0 gives "Point1" and i
            // = 2 gives "Point3".
            points.points = new SoloUi.Progress.Bar.PointOfInterest.Point[3];
            for (int i = 0; i < points.points.Length; i++)
            {
                var point = new SoloUi.Progress.Bar.PointOfInterest.Point { itself = Rect("Point" + (i + 1), points.itself) };
                point.textValue = Build.Text("Value", point.itself);
                points.points[i] = point;
            }

            // Unlike the Classic screen, the rewards hang directly under the root, with no layout
            // group around them.
            ui.rewardCoins = SoloReward("RewardCoins", root.transform, "Coins");
            ui.rewardExperience = SoloReward("RewardExperience", root.transform, "Experience");

            var bottom = Rect("BottomBar", root.transform);
            ui.buttonFreeSpin = SpinButton(ButtonRect("FreeSpin", bottom, result.FreeSpin));
            ui.buttonDoubleReward = DoubleButton(ButtonRect("DoubleReward", bottom, result.DoubleReward));
            ui.buttonContinue = ButtonRect("Continue", bottom, result.Continue);
            ui.buttonPlayAgain = ButtonRect("PlayAgain", bottom, result.PlayAgain);
            // The Solo screen has no tutorial and no alternate layouts, so nothing is hidden after
            // Fill.
            Build.Fill(result);
        }

        static SoloUi.Reward SoloReward(string name, Transform parent, string caption)
        {
            var reward = new SoloUi.Reward { itself = Rect(name, parent) };
            Build.Text("Caption", reward.itself, caption);
            reward.textAmount = Build.Text("Amount", reward.itself);
            return reward;
        }

        /// <summary>"Chest": the gift box found in a match; closing it goes on to the result.</summary>
        static void BuildChest()
        {
            var root = Build.Ui("Chest");
            // The controller is added first so that the Close button below can bind to its Close
            // method.
            var chest = root.AddComponent<ChestController>();
            Build.Text("Title", root.transform, "GIFT BOX!");
            Build.Button("Close", root.transform, chest.Close);
        }

        /// <summary>The free spin button's wheel, turning.</summary>
        static RectTransform SpinButton(RectTransform button)
        {
            // The wheel is an Image made as a child of the button, and its RectTransform is given
            // to SpinButtonUI.
            button.gameObject.AddComponent<SpinButtonUI>().wheel = Build.Rect(Build.Ui<Image>("Wheel", button));
            return button;
        }

        /// <summary>The double reward button's ribbon, shaking.</summary>
        static RectTransform DoubleButton(RectTransform button)
        {
            // This mirrors SpinButton: the ribbon Image sits under the button and is handed to
            // DoubleButtonUI.
            button.gameObject.AddComponent<DoubleButtonUI>().ribbon = Build.Rect(Build.Ui<Image>("Ribbon", button));
            return button;
        }

        static RectTransform ButtonRect(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            // The cast to RectTransform lets the result go straight into the rect-typed button
            // fields and into SpinButton or DoubleButton.
            return (RectTransform)Build.Button(name, parent, onClick).transform;
        }
    }
}

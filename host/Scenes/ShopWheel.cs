using Follower;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Gacha" (the free spin, opened by the menu's queue): the wheel, Spin (with its label),
        /// SpinAgain and Skip.
        /// </summary>
        static void BuildGacha()
        {
            var root = Build.Ui("Gacha");
            var controller = root.AddComponent<GachaController>();
            controller.wheel = (RectTransform)Build.Ui("Wheel", root.transform).transform;
            controller.buttonSpin = Build.Button("Spin", root.transform, controller.Spin);
            Build.Text("Label", controller.buttonSpin.transform);
            controller.buttonSpinAgain = Build.Button("SpinAgain", root.transform, controller.SpinAgain);
            controller.buttonSkip = Build.Button("Skip", root.transform, controller.Skip);
            Build.Fill(controller);
        }

        /// <summary>
        /// "Buff" (the pop-up the menu's queue opens on a later launch): the dimmed background,
        /// the window with TakeBuff (watch an ad for the buff) and Close, and its particle.
        /// </summary>
        static void BuildBuff()
        {
            var root = Build.Ui("Buff");
            var controller = root.AddComponent<BuffController>();
            var panel = new BuffController.UserInterface();
            panel.background = Build.Ui<Image>("Background", root.transform);
            panel.window = (RectTransform)Build.Ui("Window", root.transform).transform;
            panel.particle = (RectTransform)Build.Ui("Particle", panel.window).transform;
            Build.Button("TakeBuff", panel.window, controller.BuffPlayer);
            Build.Button("Close", panel.window, controller.Close);
            controller.userInterface = panel;
        }
    }
}

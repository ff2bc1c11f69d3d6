using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterStart()
        {
            EngineLoop.RegisterScene("Main", BuildMain);
        }

        /// <summary>"Main": the first scene, never unloaded; it holds the managers that live for the whole run.</summary>
        static void BuildMain()
        {
        }
    }
}

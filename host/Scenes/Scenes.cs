using UnityEngine;

namespace Host
{
    /// <summary>Registers a builder for every scene name the game loads and every Resources path it reads.</summary>
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            EngineLoop.RegisterScene("Main", BuildMain);
        }
    }
}

using UnityEngine;

namespace Host
{
    /// <summary>Registers a builder for every scene name the game loads and every Resources path it reads.</summary>
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            RegisterStart();
            RegisterMatch();
            RegisterShop();
            RegisterEvents();
        }

        /// <summary>Main, Menu, Loading, Settings, GDPR, GameModeSelector.</summary>
        static partial void RegisterStart();

        /// <summary>Game, the maps, the match prefabs, ResultClassic, ResultSolo, Chest.</summary>
        static partial void RegisterMatch();

        /// <summary>Cosmetics, Skins, MapSelector, Shop, Gacha, Buff and the sprites they load.</summary>
        static partial void RegisterShop();

        /// <summary>DailyChallenge, EventReward.</summary>
        static partial void RegisterEvents();
    }
}

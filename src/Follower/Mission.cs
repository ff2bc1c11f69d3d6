using System.Text;
using Five;

namespace Follower
{
    /// <summary>
    /// One objective of the mission table: how far it must go, what its completion unlocks and
    /// the game mode it is played in. Its progress lives in SecurePrefs, under its key.
    /// </summary>
    public class Mission
    {
        public enum Objective
        {
            // Classic, totals and ranks (MissionManager, SnowmanSystem)
            Play3TimesInClassicMode,
            Play20Times,
            Destroy10WallsInClassic,
            HitTree50,
            GrabChair10InClassic,
            Gather1000FollowersFromOtherPlayer,
            Reach700FollowersInClassic,
            Get5KillsInClassic,
            Get50EliminationsInTotal,
            Reach1stInClassic,
            Get5WinsInClassic,
            Get15WinsInClassic,
            ReachRankHotshot,
            ReachRankVIP,
            ReachRankSuperstar,
            ReachRankWorldStar,
            ReachRankIcon,
            ReachRankLegend,
            Collect50SnowmanInClassic,

            // Watched ads (AppController.IncrementWatchAdsMission)
            WatchAds3,
            WatchAds5,
            WatchAds10,
            WatchAds15,
            WatchAds20,
            WatchAds25,

            // The holiday event's daily rotation (HolidayEventController)
            HolidayEventPlay3Games,
            HolidayEventGet3Wins,
            HolidayEventPlayWith3DifferentSkins,
            HolidayEventReach500Followers,
            HolidayEventGet10EliminationsInTotal,
            HolidayEventPlay5Games,
            HolidayEventGet5Wins,
            HolidayEventGet6EliminationsInASingleGame,
            HolidayEventWinUnder1Min30Sec,
            HolidayEventGet3Domination,
            HolidayEventPlayWith5DifferentCircleColor,
            HolidayEventGet3WinStreak,
            HolidayEventGet1WinOn3DifferentMap,
            HolidayEventReach400FollowersInAGame3Times,
        }

        /// <summary>
        /// A mission's progress: value goes from 0 up to target. value is read from SecurePrefs on
        /// every access, so a Data kept by a caller always shows the current progress.
        /// </summary>
        public class Data
        {
            public Objective objective;
            public float target;

            internal string key;

            public float value
            {
                get { return SecurePrefs.GetFloat(key); }
                internal set { SecurePrefs.SetFloat(key, value); }
            }
        }

        public readonly Objective objective;
        public readonly float target;

        /// <summary>
        /// The cosmetic (cosmetic_, face_ or circle_ id) or map id this mission unlocks; empty
        /// when it unlocks nothing.
        /// </summary>
        public readonly string rewardId;

        public readonly string description;

        /// <summary>
        /// A counter of one match: ResetMissions clears it at the end of each match unless it is
        /// completed.
        /// </summary>
        public readonly bool perMatch;

        public readonly GameController.GameMode targetGameMode;

        private readonly Data data;

        public Mission(Objective objective, float target, string rewardId, string description, bool perMatch = false, GameController.GameMode targetGameMode = GameController.GameMode.Classic)
        {
            this.objective = objective;
            this.target = target;
            this.rewardId = rewardId ?? string.Empty;
            this.description = description;
            this.perMatch = perMatch;
            this.targetGameMode = targetGameMode;
            data = new Data { objective = objective, target = target, key = Key(objective) };
        }

        /// <summary>
        /// The live progress of this mission (the same object on every call).
        /// </summary>
        public Data GetData()
        {
            return data;
        }

        /// <summary>
        /// The SecurePrefs key of an objective's progress: "mission_number_" and the objective in
        /// snake case, e.g. HolidayEventPlay3Games gives mission_number_holiday_event_play_3_games.
        /// </summary>
        public static string Key(Objective objective)
        {
            string name = objective.ToString();
            var key = new StringBuilder("mission_number_");
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0)
                {
                    char previous = name[i - 1];
                    bool nextIsLower = i + 1 < name.Length && char.IsLower(name[i + 1]);
                    bool wordStart = char.IsUpper(c)
                        && (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower));
                    bool numberStart = char.IsDigit(c) && !char.IsDigit(previous);
                    if (wordStart || numberStart)
                    {
                        key.Append('_');
                    }
                }

                key.Append(char.ToLowerInvariant(c));
            }

            return key.ToString();
        }
    }
}

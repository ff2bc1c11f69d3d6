using System.Collections.Generic;
using Five;
using UnityEngine;
using UnityEngine.Events;

namespace Follower
{
    /// <summary>
    /// The mission table and its progress. Progress is kept in SecurePrefs (Mission.Data.value);
    /// a mission is completed once its value reaches its target, and completing it unlocks its
    /// reward and raises OnMissionCompleted at once.
    /// </summary>
    public class MissionSet
    {
        /// <summary>
        /// Objective, target, reward (the cosmetic or map it unlocks, or empty), description, and
        /// whether it counts within one match only.
        /// </summary>
        private static readonly Mission[] Table =
        {
            new Mission(Mission.Objective.Play3TimesInClassicMode, 3, "cosmetic_11", "Play 3 times in Classic mode"),
            new Mission(Mission.Objective.Destroy10WallsInClassic, 10, "cosmetic_6", "Destroy 10 walls in Classic"),
            new Mission(Mission.Objective.GrabChair10InClassic, 10, "cosmetic_8", "Grab 10 chairs in Classic"),
            new Mission(Mission.Objective.Get5KillsInClassic, 5, "cosmetic_12", "Get 5 kills in one Classic game", true),
            new Mission(Mission.Objective.Reach1stInClassic, 1, "cosmetic_14", "Finish 1st in Classic"),
            new Mission(Mission.Objective.Get5WinsInClassic, 5, "cosmetic_10", "Get 5 wins in Classic"),
            new Mission(Mission.Objective.Play20Times, 20, "cosmetic_7", "Play 20 times"),
            new Mission(Mission.Objective.HitTree50, 50, "cosmetic_23", "Hit 50 trees"),
            new Mission(Mission.Objective.Reach700FollowersInClassic, 700, "cosmetic_32", "Reach 700 followers in one Classic game", true),
            new Mission(Mission.Objective.Get15WinsInClassic, 15, "cosmetic_27", "Get 15 wins in Classic"),
            new Mission(Mission.Objective.ReachRankHotshot, 1, "cosmetic_19", "Reach the rank Hotshot"),
            new Mission(Mission.Objective.ReachRankVIP, 2, "cosmetic_29", "Reach the rank VIP"),
            new Mission(Mission.Objective.ReachRankSuperstar, 3, "cosmetic_21", "Reach the rank Superstar"),
            new Mission(Mission.Objective.ReachRankWorldStar, 4, "cosmetic_24", "Reach the rank World Star"),
            new Mission(Mission.Objective.ReachRankIcon, 5, "cosmetic_9", "Reach the rank Icon"),
            new Mission(Mission.Objective.ReachRankLegend, 6, string.Empty, "Reach the rank Legend"),
            new Mission(Mission.Objective.Collect50SnowmanInClassic, 50, "cosmetic_40", "Collect 50 snowmen in Classic"),
            new Mission(Mission.Objective.Get50EliminationsInTotal, 50, string.Empty, "Get 50 eliminations in total"),
            new Mission(Mission.Objective.Gather1000FollowersFromOtherPlayer, 1000, "map_3", "Take 1,000 followers from other players"),

            new Mission(Mission.Objective.WatchAds3, 3, "cosmetic_44", "Watch 3 ads"),
            new Mission(Mission.Objective.WatchAds5, 5, "cosmetic_45", "Watch 5 ads"),
            new Mission(Mission.Objective.WatchAds10, 10, "cosmetic_46", "Watch 10 ads"),
            new Mission(Mission.Objective.WatchAds15, 15, "cosmetic_53", "Watch 15 ads"),
            new Mission(Mission.Objective.WatchAds20, 20, "cosmetic_51", "Watch 20 ads"),
            new Mission(Mission.Objective.WatchAds25, 25, "cosmetic_52", "Watch 25 ads"),

            new Mission(Mission.Objective.HolidayEventPlay3Games, 3, string.Empty, "Play 3 games"),
            new Mission(Mission.Objective.HolidayEventGet3Wins, 3, string.Empty, "Get 3 wins"),
            new Mission(Mission.Objective.HolidayEventPlayWith3DifferentSkins, 3, string.Empty, "Play with 3 different skins"),
            new Mission(Mission.Objective.HolidayEventReach500Followers, 500, string.Empty, "Reach 500 followers in a game"),
            new Mission(Mission.Objective.HolidayEventGet10EliminationsInTotal, 10, string.Empty, "Get 10 eliminations in total"),
            new Mission(Mission.Objective.HolidayEventPlay5Games, 5, string.Empty, "Play 5 games"),
            new Mission(Mission.Objective.HolidayEventGet5Wins, 5, string.Empty, "Get 5 wins"),
            new Mission(Mission.Objective.HolidayEventGet6EliminationsInASingleGame, 6, string.Empty, "Get 6 eliminations in a single game", true),
            new Mission(Mission.Objective.HolidayEventWinUnder1Min30Sec, 1, string.Empty, "Win in under 1 min 30 sec"),
            new Mission(Mission.Objective.HolidayEventGet3Domination, 3, string.Empty, "Get 3 dominations"),
            new Mission(Mission.Objective.HolidayEventPlayWith5DifferentCircleColor, 5, string.Empty, "Play with 5 different circle colors"),
            new Mission(Mission.Objective.HolidayEventGet3WinStreak, 3, string.Empty, "Get a 3 win streak"),
            new Mission(Mission.Objective.HolidayEventGet1WinOn3DifferentMap, 3, string.Empty, "Win on 3 different maps"),
            new Mission(Mission.Objective.HolidayEventReach400FollowersInAGame3Times, 3, string.Empty, "Reach 400 followers in a game 3 times"),
        };

        private static MissionSet current;

        /// <summary>
        /// Raised at once (inside Increment or SetValue) when a mission's value reaches its target.
        /// </summary>
        public static UnityEvent<Mission> OnMissionCompleted = new UnityEvent<Mission>();

        private readonly Dictionary<Mission.Objective, Mission> byObjective = new Dictionary<Mission.Objective, Mission>();
        private readonly Dictionary<string, Mission> byRewardId = new Dictionary<string, Mission>();

        public static MissionSet Current
        {
            get
            {
                if (current == null)
                {
                    current = new MissionSet();
                }

                return current;
            }
        }

        private MissionSet()
        {
            foreach (Mission mission in Table)
            {
                byObjective.Add(mission.objective, mission);
                if (mission.rewardId != string.Empty)
                {
                    byRewardId.Add(mission.rewardId, mission);
                }
            }
        }

        /// <summary>
        /// Writes the saved values to disk (the progress itself is written to SecurePrefs as it
        /// changes).
        /// </summary>
        public static void Save()
        {
            if (Albeza.AlbezaController.Instance != null)
            {
                Albeza.AlbezaController.Instance.SaveProgress();
            }
            else
            {
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Clears the counters that count within one match, except those already completed.
        /// </summary>
        public void ResetMissions()
        {
            foreach (Mission mission in Table)
            {
                if (mission.perMatch && !IsCompleted(mission))
                {
                    mission.GetData().value = 0f;
                }
            }
        }

        /// <summary>
        /// Sets the mission's value back to 0, completed or not. What it unlocked stays unlocked.
        /// </summary>
        public void ResetMission(Mission.Objective objective)
        {
            GetMission(objective).GetData().value = 0f;
        }

        /// <summary>
        /// Adds amount to the value, up to the target; a completed mission does not change.
        /// </summary>
        public void Increment(Mission.Objective objective, float amount = 1)
        {
            Mission mission = GetMission(objective);
            if (IsCompleted(mission))
            {
                return;
            }

            SetValue(mission, mission.GetData().value + amount);
        }

        /// <summary>
        /// Sets the value (at most the target). Reaching the target completes the mission.
        /// </summary>
        public void SetValue(Mission.Objective objective, float value)
        {
            SetValue(GetMission(objective), value);
        }

        public Mission.Data GetData(Mission.Objective objective)
        {
            return GetMission(objective).GetData();
        }

        /// <summary>
        /// The progress of the mission that unlocks this cosmetic or map; null when none does.
        /// </summary>
        public Mission.Data GetData(string id)
        {
            Mission mission = GetMissionFor(id);
            return mission != null ? mission.GetData() : null;
        }

        public bool IsCompleted(Mission.Objective objective)
        {
            return IsCompleted(GetMission(objective));
        }

        /// <summary>
        /// True when a mission unlocks this cosmetic or map.
        /// </summary>
        public bool HasMission(string id)
        {
            return GetMissionFor(id) != null;
        }

        public Mission GetMission(Mission.Objective objective)
        {
            return byObjective[objective];
        }

        /// <summary>
        /// The mission's description.
        /// </summary>
        public string ToString(Mission.Objective objective)
        {
            return GetMission(objective).description;
        }

        /// <summary>
        /// The description of the mission that unlocks this cosmetic or map; empty when none does.
        /// </summary>
        public string ToString(string id)
        {
            Mission mission = GetMissionFor(id);
            return mission != null ? mission.description : string.Empty;
        }

        private Mission GetMissionFor(string id)
        {
            Mission mission;
            if (id != null && byRewardId.TryGetValue(id, out mission))
            {
                return mission;
            }

            return null;
        }

        private static bool IsCompleted(Mission mission)
        {
            return mission.GetData().value >= mission.target;
        }

        private void SetValue(Mission mission, float value)
        {
            bool wasCompleted = IsCompleted(mission);
            mission.GetData().value = Mathf.Min(value, mission.target);

            if (!wasCompleted && IsCompleted(mission))
            {
                Unlock(mission.rewardId);
                OnMissionCompleted.Invoke(mission);
            }
        }

        /// <summary>
        /// Sets the pref the shop sets when the item is bought, and flags it as new and not
        /// equipped.
        /// </summary>
        private static void Unlock(string id)
        {
            if (id == string.Empty)
            {
                return;
            }

            if (Map.GetMap(id) != null)
            {
                Map.UnlockMap(id);
            }
            else if (id.StartsWith("cosmetic_"))
            {
                SecurePrefs.SetBool(Global.UserOwnedCosmetic + id, true);
            }
            else if (id.StartsWith("face_"))
            {
                SecurePrefs.SetBool(Global.UserOwnedFace + id, true);
            }
            else if (id.StartsWith("circle_"))
            {
                SecurePrefs.SetBool(Global.UserOwnedCircle + id, true);
            }

            SecurePrefs.SetBool(Global.UserOwnedNewAndNotEquipped + id, true);
        }
    }
}

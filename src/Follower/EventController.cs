/*
 * Keeps a hard-coded table of events built by Init and also indexes it by id, so IsEventActive can
 * check an event's progress. Init must run before GetAllEvents, and only once, since eventDict is
 * never emptied and adding an id again throws.
 */
using System.Collections.Generic;

namespace Follower
{
	public static class EventController
	{
        // Events
        private static List<EventData> allEvents;

        public enum Progress
        {
            NotStarted,
            InProgress,
            Completed
        }

        public class SubEventData
        {
            public string rewardId;
            public string iapId;
            public GameController.GameMode[] eligibleGameModes;
        }

        public class EventData
        {
            public string id;
            public Progress progress;
            public SubEventData[] subEvents;
        }   

        /// <summary>
        /// Holds the same EventData objects as allEvents, keyed by id.
        /// </summary>
        private static Dictionary<string, EventData> eventDict = new Dictionary<string, EventData>();

        public static void Init()
        {
            allEvents = new List<EventData>();
            allEvents.Add(new EventData
            {
                id = "winter_2018",
                progress = Progress.InProgress,
                subEvents = new SubEventData[]
                {
                    new SubEventData
                    {
                        rewardId = "cosmetic_40",
                        iapId = "test",
                        eligibleGameModes = new GameController.GameMode[]
                        {
                            GameController.GameMode.Classic
                        }
                    }
                }
            });

            PutArrayToDictionary(allEvents, eventDict);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate id, so ids in the list must be unique.
        /// </summary>
        private static void PutArrayToDictionary<T>(List<T> ts, Dictionary<string, T> dict)
            where T : EventData
        {
            for (int i = 0; i < ts.Count; ++i)
            {
                dict.Add(ts[i].id, ts[i]);
            }
        }

        public static List<EventData> GetAllEvents()
        {
            // Returns a new list, so callers may add or remove entries freely, but the EventData
            // objects inside are shared with the table.
            return new List<EventData>(allEvents);
        }

        public static bool IsEventActive(string id)
        {
            // Unknown ids count as inactive rather than throwing.
            if(!eventDict.ContainsKey(id))
            {
                return false;
            }
            
            // Only InProgress is active; NotStarted and Completed both return false.
            return
                (eventDict[id].progress == Progress.InProgress);
        }
    }
}

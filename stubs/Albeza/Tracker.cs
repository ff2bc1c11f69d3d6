// Stand-in for the publisher SDK Albeza's analytics Tracker: there is no analytics service, so each
// event and its payload are written to the log.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Albeza
{
    public class Tracker : Five.Singleton<Tracker>
    {
        public void Log(string evt, params Dictionary<string, object>[] payloads)
        {
            var text = new StringBuilder("Tracker: ").Append(evt).Append(" {");
            bool first = true;
            if (payloads != null)
            {
                foreach (Dictionary<string, object> payload in payloads)
                {
                    if (payload == null)
                    {
                        continue;
                    }

                    foreach (KeyValuePair<string, object> entry in payload)
                    {
                        text.Append(first ? " " : ", ").Append(entry.Key).Append('=')
                            .Append(System.Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture));
                        first = false;
                    }
                }
            }

            Debug.Log(text.Append(first ? "}" : " }").ToString());
        }

        /// <summary>
        /// Events are written at once, so there is nothing queued.
        /// </summary>
        public void FlushLogQueue()
        {
        }

        /// <summary>
        /// The fields sent with every event, read from the saved progress.
        /// </summary>
        public static Dictionary<string, object> PayloadBasic()
        {
            return new Dictionary<string, object>
            {
                { "session_id", Five.SecurePrefs.GetInt("session_id") },
                { "user_level", Five.SecurePrefs.GetInt("user_level") },
                { "user_exp", Five.SecurePrefs.GetLong("user_exp") },
                { "coins", Five.SecurePrefs.GetLong("coins") },
            };
        }
    }
}

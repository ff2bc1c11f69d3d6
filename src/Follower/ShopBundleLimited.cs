/*
 * A shop bundle whose sale window comes from a RemoteVars collection holding start and finish
 * times as Unix seconds. The date methods convert these to UTC and compare them with the current
 * UTC time.
 */
using Five;
using System;
using UnityEngine;

namespace Follower
{
    public class ShopBundleLimited : ShopBundle
    {
        private static DateTime UnixDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string remoteVarsCollection;
        public Vector3[] particlePositions;

        public DateTime GetStartDate()
        {
            // With no collection name the date is DateTime's default minimum, so the promo counts
            // as both started and expired.
            if (string.IsNullOrEmpty(remoteVarsCollection))
                return new DateTime();

            long unixStart = RemoteVars.Get<long>(remoteVarsCollection, "start");

            // Example: a start value of 86400 gives a time exactly one day after the Unix epoch.
            return UnixDate.AddSeconds(unixStart);
        }

        public DateTime GetExpiredDate()
        {
            if (string.IsNullOrEmpty(remoteVarsCollection))
                return new DateTime();

            long unixFinish = RemoteVars.Get<long>(remoteVarsCollection, "finish");

            return UnixDate.AddSeconds(unixFinish);
        }

        public bool IsLimitedPromoStarted()
        {
            DateTime now = DateTime.UtcNow;
            DateTime start = GetStartDate();

            return now >= start;
        }

        public bool IsLimitedPromoExpired()
        {
            DateTime now = DateTime.UtcNow;
            DateTime expired = GetExpiredDate();

            return now >= expired;
        }

        public TimeSpan GetLimitedDuration()
        {
            DateTime limit = GetExpiredDate();
            DateTime now = DateTime.UtcNow;

            // Negative once the finish time has passed.
            return limit - now;
        }
    }
}

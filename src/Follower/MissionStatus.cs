namespace Follower
{
    /// <summary>
    /// The daily mission's status as HolidayEventController stores it (an int in
    /// "holiday_event_mission_status"): in progress, completed but not redeemed, redeemed.
    /// </summary>
    public static class MissionStatus
    {
        public const int Incomplete = 0;
        public const int Claimable = 1;
        public const int Expired = 2;
    }
}

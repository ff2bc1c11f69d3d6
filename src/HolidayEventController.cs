/*
 * Runs a daily rotating mission event that is switched on by the remote variable
 * "holiday2018"/"is_active". The day counter and next reset time are kept in SecurePrefs. While
 * the event is active, Start and Update compare the local clock with the reset time, and
 * NewNextReset then advances the day through NewDay and schedules the next reset at
 * resetHour:resetMinute:resetSecond. Today's mission is the day count modulo the fourteen-entry
 * objective array. Each gameplay entry point acts only when the current mission number matches one
 * of its cases, then increments MissionSet and passes that number to onMissionValueUpdated.
 * Completing today's objective marks the status Claimable, and redeeming the prize marks it
 * Expired.
 */
using UnityEngine;
using UnityEngine.Events;
using Follower;
using Five;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

public class HolidayEventController : Singleton<HolidayEventController>
{
    /// <summary>
    /// Set only by OnRemoteVarsUpdated. While false, Start and Update never check for a reset.
    /// </summary>
    protected bool isActive;
    protected int dayCount;
    /// <summary>
    /// Local-clock DateTime ticks. Zero means no reset has been scheduled yet, and NewNextReset
    /// treats that as the event's first day.
    /// </summary>
    protected long nextResetTicks;

    /// <summary>
    /// Daily reset time on the local clock, 10:00:00 by default.
    /// </summary>
    public int resetHour = 10;
    public int resetMinute;
    public int resetSecond;

    protected Mission.Objective[] missionObjectives;

    public UnityEvent onResetMissionSet;
    /// <summary>
    /// A plain delegate, so each call site checks it for null first. It receives the mission number
    /// whose value changed.
    /// </summary>
    public UnityAction<int> onMissionValueUpdated;

    public bool IsActive
    {
        get
        {
            return this.isActive;
        }
    }

    public int MissionStatus
    {
        get
        {
            return SecurePrefs.GetInt("holiday_event_mission_status");
        }
    }

    public int DayCount
    {
        get
        {
            return this.dayCount;
        }
    }

    public int MissionNumber
    {
        get
        {
            // For example, a day count of 15 with 14 objectives gives mission 1
            // (HolidayEventGet3Wins), so the missions repeat every fourteen days.
            return this.dayCount % this.missionObjectives.Length;
        }
    }

    public long NextResetTicks
    {
        get
        {
            return nextResetTicks;
        }
    }

    public long NextResetDurationTicks
    {
        get
        {
            // This becomes negative once the reset time has passed, until the next reset is
            // scheduled.
            return this.nextResetTicks - DateTime.Now.Ticks;
        }
    }

    public TimeSpan NextResetDurationTimeSpan
    {
        get
        {
            DateTime _nextReset = new DateTime(nextResetTicks);
            return _nextReset - DateTime.Now;
        }
    }

    public string NextResetDurationString
    {
        get
        {
            TimeSpan _nextResetTimeSpan = this.NextResetDurationTimeSpan;
            StringBuilder _value = new StringBuilder();

            // Negative remaining time is clamped to zero, so an overdue reset shows "00:00:00".
            // The tick division truncates to whole seconds.
            long _seconds = Convert.ToInt64(Mathf.Max(0f, _nextResetTimeSpan.Ticks / TimeSpan.TicksPerSecond));

            // For example, 90061 s is over one day and shows only "1 Day(s)". 3725 s shows
            // "01:02:05".
            long _displayDays = _seconds / 86400;
            long _displayHours = (_seconds / 3600) % 24;
            long _displayMinutes = (_seconds % 3600) / 60;
            long _displaySeconds = _seconds % 60;

            if (_displayDays > 0)
            {
                _value.Append(_displayDays);
                _value.Append(" Day(s)");
            }

            else
            {
                if (_displayHours < 10)
                {
                    _value.Append("0");
                }

                _value.Append(_displayHours);
                _value.Append(":");

                if (_displayMinutes < 10)
                {
                    _value.Append("0");
                }

                _value.Append(_displayMinutes);
                _value.Append(":");

                if (_displaySeconds < 10)
                {
                    _value.Append("0");
                }

                _value.Append(_displaySeconds);
            }

            return _value.ToString();
        }
    }

    /// <summary>
    /// A getter with side effects. Every read increases the stored day count by one, clears the
    /// per-day prefs, resets every mission in the set and saves progress. A negative day count is
    /// reset to 0 instead of being increased.
    /// </summary>
    public int NewDay
    {
        get
        {
            if (this.DayCount >= 0)
            {
                 this.dayCount = SecurePrefs.AddInt("holiday_event_day_count", 1);
            }

            else
            {
                SecurePrefs.SetInt("holiday_event_day_count", 0);
                this.dayCount = 0;
            }

            this.ResetSecurePrefs();

            this.ResetMissionSet();

            Albeza.AlbezaController.Instance.SaveProgress();

            return this.dayCount;
        }
    }

    protected long NewNextReset
    {
        get
        {
            // While a completed mission has not been redeemed (Claimable), the day does not
            // advance, so the prize can still be claimed.
            if (this.MissionStatus != Follower.MissionStatus.Claimable)
            {
                if (DateTime.Now.Ticks > this.nextResetTicks)
                {
                    // With no stored reset, the day starts at 0 without calling NewDay, so the
                    // stored counter, prefs and mission progress are left as they are.
                    if (this.nextResetTicks != 0)
                    {
                        // However many resets were missed while the app was closed, one pass
                        // advances the day by exactly one.
                        this.dayCount = this.NewDay;
                    }

                    else
                    {
                        this.dayCount = 0;
                    }

                    // Past today's reset time the next reset is tomorrow; before it, the reset is
                    // today.
                    DateTime todayReset = DateTime.Today
                        .AddHours(this.resetHour)
                        .AddMinutes(this.resetMinute)
                        .AddSeconds(this.resetSecond);
                    // For example, with the reset at 10:00, a check at 09:00 schedules 10:00
                    // today, and a check at 11:00 schedules 10:00 tomorrow.
                    if (DateTime.Now >= todayReset)
                    {
                        this.nextResetTicks = todayReset.AddDays(1).Ticks;
                    }

                    else
                    {
                        this.nextResetTicks = todayReset.Ticks;
                    }
                }
            }

            // This is written and saved even when the Claimable status has blocked any change.
            SecurePrefs.SetLong("holiday_event_next_reset", this.nextResetTicks);
            Albeza.AlbezaController.Instance.SaveProgress();

            return this.nextResetTicks;
        }
    }

    /// <summary>
    /// Puts the status back to Incomplete and empties the three comma-separated "already used"
    /// lists that the skin, map and circle missions check.
    /// </summary>
    protected void ResetSecurePrefs()
    {
        // Mission Number 0 Follower/Missionset mission_number_holiday_event_play_3_games
        SecurePrefs.SetInt("holiday_event_mission_status", Follower.MissionStatus.Incomplete);

        // Mission Number 2 Follower/Missionset mission_number_holiday_event_play_with_3_different_skins
        SecurePrefs.SetString("holiday_event_mission_play_different_skin", string.Empty);

        // Mission Number 3 Follower/Missionset mission_number_holiday_event_win_1_on_3_different_map
        SecurePrefs.SetString("holiday_event_mission_win_different_map", string.Empty);

        // Mission Number 10 Follower/Missionset mission_number_holiday_event_play_with_5_different_circle_color
        SecurePrefs.SetString("holiday_event_mission_play_different_circle", string.Empty);
        
        Albeza.AlbezaController.Instance.SaveProgress();
    }

    protected void ResetMissionSet()
    {
        // Every objective in the rotation is reset, not only today's, and the set is saved after
        // each one.
        foreach (Mission.Objective _objective in this.missionObjectives)
        {
            MissionSet.Current.ResetMission(_objective);

            MissionSet.Save();
            Albeza.AlbezaController.Instance.SaveProgress();
        }

        // Listeners are told once, after all the missions have been reset.
        this.onResetMissionSet.Invoke();
    }

    protected void Start()
    {
        // isActive is read from the remote variables before the reset check below depends on it.
        this.OnRemoteVarsUpdated();

        MissionSet.OnMissionCompleted.AddListener(this.OnMissionComplete);

        // The position in this array is the mission number. The case labels in the Mission methods
        // (0 for Play3Games through 13 for Reach400Followers) must match these positions, or
        // progress goes to the wrong day.
        this.missionObjectives = new Mission.Objective[]
        {
            Mission.Objective.HolidayEventPlay3Games,
            Mission.Objective.HolidayEventGet3Wins,
            Mission.Objective.HolidayEventPlayWith3DifferentSkins,
            Mission.Objective.HolidayEventReach500Followers,
            Mission.Objective.HolidayEventGet10EliminationsInTotal,
            Mission.Objective.HolidayEventPlay5Games,
            Mission.Objective.HolidayEventGet5Wins,
            Mission.Objective.HolidayEventGet6EliminationsInASingleGame,
            Mission.Objective.HolidayEventWinUnder1Min30Sec,
            Mission.Objective.HolidayEventGet3Domination,
            Mission.Objective.HolidayEventPlayWith5DifferentCircleColor,
            Mission.Objective.HolidayEventGet3WinStreak,
            Mission.Objective.HolidayEventGet1WinOn3DifferentMap,
            Mission.Objective.HolidayEventReach400FollowersInAGame3Times
        };

        if (this.isActive)
        {
            this.dayCount = SecurePrefs.GetInt("holiday_event_day_count");
            this.nextResetTicks = SecurePrefs.GetLong("holiday_event_next_reset");

            // Catches up on a reset that passed while the app was not running.
            if (DateTime.Now.Ticks > this.nextResetTicks)
            {
                this.nextResetTicks = this.NewNextReset;
            }
        }
    }

    private void Update()
    {
        if (this.isActive)
        {
            // Checked every frame, so the day rolls over while the game stays open.
            if (DateTime.Now.Ticks > this.nextResetTicks)
            {
                this.nextResetTicks = this.NewNextReset;
            }
        }
    }

    public void OnRemoteVarsUpdated()
    {
        // Any value other than 1, including a missing value read as 0, leaves the event inactive.
        switch (Five.RemoteVars.Get<int>("holiday2018", "is_active"))
        {
            case 0:
                this.isActive = false;
                break;

            case 1:
                this.isActive = true;
                break;

            default:
                this.isActive = false;
                break;
        }
    }

    public Mission.Data GetCurrentMission()
    {
        // Returns the MissionSet data for the objective at today's position in the rotation.
        return MissionSet.Current.GetData(this.missionObjectives[this.MissionNumber]);
    }

    public bool IsCurrentMissionComplete()
    {
        return MissionSet.Current.IsCompleted(this.missionObjectives[this.MissionNumber]);
    }

    public void OnMissionComplete(Mission mission)
    {
        // Missions completed outside today's slot are ignored. Only today's objective makes the
        // prize claimable.
        if (mission.GetData().objective == this.GetCurrentMission().objective)
        {
            SecurePrefs.SetInt("holiday_event_mission_status", Follower.MissionStatus.Claimable);
            Albeza.AlbezaController.Instance.SaveProgress();
        }
    }

    /// <summary>
    /// Status moves Incomplete to Claimable to Expired only in this order; redeeming without a
    /// completed mission does nothing.
    /// </summary>
    public void RedeemPrize()
    {
        if (this.MissionStatus == Follower.MissionStatus.Claimable)
        {
            // Expired lasts until the next NewDay, which sets the status back to Incomplete
            // through ResetSecurePrefs.
            SecurePrefs.SetInt("holiday_event_mission_status", Follower.MissionStatus.Expired);
            Albeza.AlbezaController.Instance.SaveProgress();
        }
    }

    /// <summary>
    /// When followerCount is left at 0, cases 3 and 13 never count, so callers must pass the game's
    /// follower total.
    /// </summary>
    public void MissionPlayGame(int followerCount = 0)
    {
        /* Mission Number 0 - Follower/Missionset mission_number_holiday_event_play_3_games
         * Mission Number 3 - Follower/Missionset mission_number_holiday_event_reach_500_followers
         * Mission Number 5 - Follower/Missionset mission_number_holiday_event_play_5_games
         * Mission Number 13 - Follower/Missionset mission_number_holiday_event_reach_400_followers_in_a_game_3_times
         */

        switch (this.MissionNumber)
        {
            case 0:
                MissionSet.Current.Increment(Mission.Objective.HolidayEventPlay3Games);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(0);
                }

                break;

            case 3:
                if (followerCount >= 500)
                {
                    // The follower count itself is passed to Increment, for example 520 for a game
                    // that ended with 520 followers.
                    MissionSet.Current.Increment(Mission.Objective.HolidayEventReach500Followers, followerCount);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(3);
                    }
                }

                break;

            case 5:
                MissionSet.Current.Increment(Mission.Objective.HolidayEventPlay5Games);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(5);
                }

                break;

            case 13:
                // Each game that reaches 400 or more followers adds one, so three such games are
                // needed.
                if (followerCount >= 400)
                {
                    MissionSet.Current.Increment(Mission.Objective.HolidayEventReach400FollowersInAGame3Times);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(13);
                    }
                }

                break;
        }
    }

    public void MissionWin(float gameTimer = 0f)
    {
        /* Mission Number 1 Follower/Missionset mission_number_holiday_event_get_3_wins
         * Mission Number 6 Follower/Missionset mission_number_holiday_event_get_5_wins
         * Mission Number 8 Follower/Missionset mission_number_holiday_event_win_under_1_min_30_sec
         * Mission Number 11 Follower/Missionset mission_number_holiday_event_get_3_win_streak
         * Mission Number 12 Follower/Missionset mission_number_holiday_event_get_1_win_on_3_different_map  
         */

        switch (this.MissionNumber)
        {
            case 1:
                MissionSet.Current.Increment(Mission.Objective.HolidayEventGet3Wins);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(1);
                }

                break;

            case 6:
                MissionSet.Current.Increment(Mission.Objective.HolidayEventGet5Wins);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(6);
                }

                break;

            case 8:
                // A win counts toward this mission only when gameTimer is above 30.
                if (gameTimer > 30f) {
                    MissionSet.Current.Increment(Mission.Objective.HolidayEventWinUnder1Min30Sec);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(8);
                    }
                }

                break;

            case 11:

                MissionSet.Current.Increment(Mission.Objective.HolidayEventGet3WinStreak);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(11);
                }

                break;

            case 12:
                string _currentMapId = SecurePrefs.GetString("user_map_scene_name");

                string _differentMapsString = SecurePrefs.GetString("holiday_event_mission_win_different_map");
                // An empty stored string splits into a single empty entry. The first map "A" is
                // therefore stored as ",A", and reading it back gives "" and "A".
                List<string> _differentMaps = _differentMapsString
                    .Split(new char[] { ',' })
                    .ToList()
                    ;

                if (!_differentMaps.Contains(_currentMapId))
                {
                    _differentMaps.Add(_currentMapId);

                    string _differentMapsValue = string.Empty;
                    // Rejoins the list with commas, with no comma after the last entry.
                    for (int _i = 0; _i < _differentMaps.Count; _i++)
                    {
                        _differentMapsValue += _differentMaps[_i];

                        if (_i < _differentMaps.Count - 1)
                        {
                            _differentMapsValue += ",";
                        }
                    }

                    SecurePrefs.SetString("holiday_event_mission_win_different_map", _differentMapsValue);
                    Albeza.AlbezaController.Instance.SaveProgress();

                    // A map is counted once. Further wins on a map already in the list are
                    // ignored.
                    MissionSet.Current.Increment(Mission.Objective.HolidayEventGet1WinOn3DifferentMap);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(12);
                    }
                }

                break;
        }
    }

    public void MissionLose()
    {
        /* Mission Number 11 Follower/Missionset mission_number_holiday_event_get_3_win_streak
         */

        switch (this.MissionNumber)
        {
            // A loss during mission 11 sets the streak back to 0 unless it is already complete, so
            // the wins must be consecutive.
            case 11:
                if (!MissionSet.Current.IsCompleted(Mission.Objective.HolidayEventGet3WinStreak))
                {
                    MissionSet.Current.SetValue(Mission.Objective.HolidayEventGet3WinStreak, 0f);
                    MissionSet.Save();
                    Albeza.AlbezaController.Instance.SaveProgress();

                    if (this.onMissionValueUpdated != null)
                    {
                        // Mission 11 is reset
                        this.onMissionValueUpdated.Invoke(11);
                    }
                }

                break;
        }
    }

    public void MissionPlayGameDifferentSkin(string skinId = "")
    {
        /* Mission Number 2 Follower/Missionset mission_number_holiday_event_play_with_3_different_skins
         */

        switch (this.MissionNumber)
        {
            case 2:
                string _differentSkinsString = SecurePrefs.GetString("holiday_event_mission_play_different_skin");
                List<string> _differentSkins = _differentSkinsString
                    .Split(new char[] { ',' })
                    .ToList()
                ;

                // A skin is counted only the first time it is played today. The list is cleared by
                // ResetSecurePrefs on the next day.
                if (!_differentSkins.Contains(skinId))
                {
                    _differentSkins.Add(skinId);

                    string _differentSkinsValue = string.Empty;
                    for (int _i = 0; _i < _differentSkins.Count; _i++)
                    {
                        _differentSkinsValue += _differentSkins[_i];

                        if (_i < _differentSkins.Count - 1)
                        {
                            _differentSkinsValue += ",";
                        }
                    }

                    SecurePrefs.SetString("holiday_event_mission_play_different_skin", _differentSkinsValue);
                    Albeza.AlbezaController.Instance.SaveProgress();

                    MissionSet.Current.Increment(Mission.Objective.HolidayEventPlayWith3DifferentSkins);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(2);
                    }
                }

                break;
        }
    }

    public void MissionKill(int killCount = 1)
    {
        /* Mission Number 4 - Follower/Missionset mission_number_holiday_event_get_10_eliminations_in_total
         * Mission Number 7 - Follower/Missionset mission_number_holiday_event_get_6_eliminations_in_a_single_game
         * Mission Number 9 - Follower/Missionset mission_number_holiday_event_get_3_domination
         */

        switch (this.MissionNumber)
        {
            case 4:
                // Each call adds one elimination whatever killCount says.
                MissionSet.Current.Increment(Mission.Objective.HolidayEventGet10EliminationsInTotal, 1f);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(4);
                }

                break;

            case 7:
                MissionSet.Current.Increment(Mission.Objective.HolidayEventGet6EliminationsInASingleGame);

                if (this.onMissionValueUpdated != null)
                {
                    this.onMissionValueUpdated.Invoke(7);
                }

                break;

            case 9:
                // A call counts only when killCount is exactly 5.
                if (killCount == 5)
                {
                    MissionSet.Current.Increment(Mission.Objective.HolidayEventGet3Domination);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(9);
                    }
                }

                break;
        }
    }

    public void MissionPlayGameDifferentCircle(string circleId = "")
    {
        /* Mission Number 10 - Follower/Missionset mission_number_holiday_event_play_with_5_different_circle_color
         */

        switch (this.MissionNumber)
        {
            case 10:
                string _differentCirclesString = SecurePrefs.GetString("holiday_event_mission_play_different_circle");
                List<string> _differentCircles = _differentCirclesString
                    .Split(new char[] { ',' })
                    .ToList()
                ;

                // Same de-duplication as the skin list: each circle colour adds one, once per day.
                if (!_differentCircles.Contains(circleId))
                {
                    _differentCircles.Add(circleId);

                    string _differentCirclesValue = string.Empty;
                    for (int _i = 0; _i < _differentCircles.Count; _i++)
                    {
                        _differentCirclesValue += _differentCircles[_i];

                        if (_i < _differentCircles.Count - 1)
                        {
                            _differentCirclesValue += ",";
                        }
                    }

                    SecurePrefs.SetString("holiday_event_mission_play_different_circle", _differentCirclesValue);
                    Albeza.AlbezaController.Instance.SaveProgress();

                    MissionSet.Current.Increment(Mission.Objective.HolidayEventPlayWith5DifferentCircleColor);

                    if (this.onMissionValueUpdated != null)
                    {
                        this.onMissionValueUpdated.Invoke(10);
                    }
                }

                break;
        }
    }

    public void CompleteCurrentMission()
    {
        // Sets today's objective straight to its target value, which completes it.
        MissionSet.Current.SetValue(this.GetCurrentMission().objective, this.GetCurrentMission().target);

        MissionSet.Save();
        Albeza.AlbezaController.Instance.SaveProgress();
    }

    public void SkipCurrentMission()
    {
        // Reading NewDay for its side effects advances the day and resets today's mission.
        // nextResetTicks is not changed, so the next scheduled reset still happens at its usual
        // time.
        _ = this.NewDay;
    }
}

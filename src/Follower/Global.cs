/*
 * Collects the game's shared keys for saved values, resource paths, layer and scene names, and
 * tuning numbers as constants in one class, so other code uses the names instead of repeating
 * literals. Every member is const, so each use is replaced by its value at compile time, and a
 * change needs the code that reads it rebuilt. Changing a key string does not move data already
 * saved under the old string, because stored values are found only by the exact key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

namespace Follower
{
    public class Global
    {
        //USER SESSION
        public const string UserSessionID = "session_id";
        /// <summary>
        /// Keys for per-user session and play statistics; each names one stored value, so two keys
        /// with the same text would overwrite each other.
        /// </summary>
        public const string UserGameID = "game_id";
        public const string UserTotalClassicPlay = "classic_play";
        public const string UserTotalSoloPlay = "solo_play";
        public const string UserAccumulativeClassic = "acc_classic";
        public const string UserAccumulativeSolo = "acc_solo";
        public const string UserWinRateClassic = "wr_classic_play";
        public const string UserWinRateSolo = "wr_solo_play";

        public const string UserFirstGacha = "user_first_gacha";

        //ASSET BUNDLE ACCESS PATH
        public const string PathGameModeClassic = "GameModes/classic";
        /// <summary>
        /// Values ending in '/' or '_' read as prefixes rather than full paths, and a suffix is
        /// joined on before use.
        /// </summary>
        public const string PathGameModeSolo = "GameModes/solo";
        public const string PathGameModeStay = "GameModes/stay";

        public const string PathPlayer = "Players/player";
        public const string PathPlayerMesh = "PlayersMesh/player_";
        public const string PathFollower = "Followers/follower";
        public const string PathFollowerMesh = "FollowersMesh/follower_";

        public const string PathHairPlayerMesh = "Hairs/Player/";
        public const string PathClothePlayerMesh = "Clothes/Player/";
        public const string PathHairFollowerMesh = "Hairs/Follower/hair_";
        public const string PathClotheFollowerMesh = "Clothes/Follower/clothes_";
        public const string PathClotheCount = "Clothes/Player/count";

        //SHOP SKINS SPRITE ACCESS PATH
        public const string PathHeadSprite = "Skins/Hairs/hair_";
        public const string PathBodySprite = "Skins/Clothes/clothes_";
        public const string PathFaceSprite = "Faces/";
        public const string PathCirclePalette = "Palettes/palletes_1";

        //PLAYER PREFS KEY
        public const string UserSkinHeadPrefix = "user_head_"; //USE STRING.FORMAT: example sprintf("%s%i",Global.UserSkinHeadPrefix, skinId);
        /// <summary>
        /// In C# the noted example is string.Format("{0}{1}", Global.UserSkinBodyPrefix, skinId);
        /// for skinId 3 it gives user_body_3, one key per skin.
        /// </summary>
        public const string UserSkinBodyPrefix = "user_body_"; //USE STRING.FORMAT: example sprintf("%s%i",Global.UserSkinBodyPrefix, skinId);

        /// <summary>
        /// Owned-item keys are prefixes joined with an item id; MapItem reads UserOwnedMap + id as
        /// a bool, so a map with id m1 is looked up under user_map_m1.
        /// </summary>
        public const string UserOwnedCosmetic = "user_cosmetic_";
        public const string UserOwnedFace = "user_face_";
        public const string UserOwnedCircle = "user_circle_";
        /// <summary>
        /// Joined with an id with no separator, as MapItem does, so id m1 gives
        /// user_new_equippedm1.
        /// </summary>
        public const string UserOwnedNewAndNotEquipped = "user_new_equipped";
        public const string UserOwnedMap = "user_map_";

        /// <summary>
        /// Unlike the owned prefixes these are whole keys, holding one stored value per category.
        /// </summary>
        public const string UserEquippedCosmetic = "user_equipped_cosmetic";
        public const string UserEquippedFace = "user_equipped_face";
        public const string UserEquippedCircle = "user_equipped_circle";

        public const string UserEquippedHead = "user_equipped_head";
        public const string UserEquippedBody = "user_equipped_body";

        public const string UserBestSoloScore = "user_best_solo_score";
        public const string UserBestClassicScore = "user_best_classic_score";
        public const string UserCoins = "coins";
        public const string UserLastValidDate = "user_last_valid_date";
        public const string UserTotalLoginInTicks = "user_total_login_in_ticks"; //Total played days
        public const string UserLastLogin = "user_last_login";
        public const string PrefixCosmetic = "cosmetic";

        public const string PrefixHead = "hair";
        public const string PrefixBody = "clothes";

        public const string IsOldUser = "is_old_user";

        public const string PlayerName = "player_name";
        public const string WinStreak = "win_streak";
        public const string LoseStreak = "lose_streak";
        public const string TotalHardBot = "hard_bot_count";

        public const string UserGameMode = "user_game_mode";
        public const string UserGameMap = "user_game_map";
        public const string UserMapSceneName = "user_map_scene_name"; // Shortcut to map scene name as string

        public const string UserLevel = "user_level";
        public const string UserCurrentExp = "user_exp";
        public const string IsUsingNewLevelUpData = "is_using_new_level_up_data";

        public const string UserBuffStart = "user_buff_start";

        public const string RatePrefsKey = "rate_key";
        public const string RateTotalWin = "rate_total_win";
        public const string RateTotalWinClassic = "user_total_win";
        public const string RateTotalPlay = "user_total_play";
        public const string RateNotFirstTime = "rate_first_time";

        public const string BodyGameObjectName = "skin_1";
        public const string ClotheGameObjectName = "clothe";
        public const string HairGameObjectName = "hair";

        /// <summary>
        /// Layer names; Default and Ignore Raycast are Unity built-in layers, and the rest must be
        /// defined in the project's layer settings or LayerMask.NameToLayer returns -1 for them.
        /// </summary>
        public const string MaskDefault = "Default";
        public const string MaskMovable = "Movable";
        public const string MaskOutsideScreen = "OutsideScreen";
        public const string MaskOutsideScreenEnvironment = "OutsideScreenEnvironment";
        public const string MaskPlayer = "Player";
        public const string MaskIgnoreRaycast = "Ignore Raycast";
        public const string MaskIgnorePlayerCollision = "IgnorePlayerCollision";
        public const string MaskBoundary = "Border";

        //SCENE NAME STRING (FOR SHORTCUTS)
        public const string SceneLevel = "Level";
        /// <summary>
        /// Scene names must match scenes added to the build settings for loading by name to find
        /// them.
        /// </summary>
        public const string SceneResultClassic = "ResultClassic";
        public const string SceneResultSolo = "ResultSolo";
        public const string SceneMain = "Main";
        public const string SceneShop = "Shop";
        public const string SceneMenu = "Menu";
        public const string SceneLoading = "Loading";
        public const string SceneGame = "Game";
        public const string SceneSettings = "Settings";
        public const string SceneGameModeSelector = "GameModeSelector";
        public const string SceneMapSelector = "MapSelector";
        public const string SceneSkins = "Skins";
        public const string SceneCosmetics = "Cosmetics";
        public const string SceneGacha = "Gacha";
        public const string SceneBuff = "Buff";
        public const string SceneEventReward = "EventReward";
        public const string SceneDailyChallenge = "DailyChallenge";

        //LOCAL CONSTANT VALUE
        public const int TotalBasicHairColor = 5;
        public const int TotalHairType = 16;

        public const int MinHardBot = 0;
        public const int MaxHardBot = 4;

        public const int ExpRequirement = 200;

        public const int DetectionStep = 125;
        public const int MaximumTeammateHit = 25;

        public const float DisableDetectionTimerInMiddle = 1.5f;
        public const float DisableDetectionTimerWithoutLeader = 0.1f;
        public const float DisableDetectionTimerWithLeader = 0.25f;

        public const float MaxDistanceBetweenPlayerAndFollower = 3.0f;
        public const float FollowerMagnetSpeed = 1f;
        /// <summary>
        /// Declared float but written as an integer literal, which converts to 500f.
        /// </summary>
        public const float MaxWeight = 500;
        public const float MinWeightMultiplier = 0.75f;

        public const float TextureOffset = .125f;

        /// <summary>
        /// Hex literals: PaletteMaxCount is 8 and PlayerHairColorCount is 9.
        /// </summary>
        public const int PaletteMaxCount = 0x08;
        public const int PlayerHairColorCount = 0x09;

        public const float ArrowOffsetRatio = 0.3f;
        public const float RadiusToSpriteRatio = 1.6f;

        public const float CircleYOffset = 0.1f;

        public const int UpdateDifficultyWinStreak = 2;
        public const int UpdateDifficultyLoseStreak = 2;

        /// <summary>
        /// Holiday event keys are whole strings without a prefix, so each mission keeps one stored
        /// value.
        /// </summary>
        public const string HolidayEventDayCount = "holiday_event_day_count";
        public const string HolidayEventNextReset = "holiday_event_next_reset";
        public const string HolidayEventMissionStatus = "holiday_event_mission_status";
        public const string HolidayEventMissionPlayDifferentSkin = "holiday_event_mission_play_different_skin";
        public const string HolidayEventMissionWinDifferentMap = "holiday_event_mission_win_different_map";
        public const string HolidayEventMissionPlayDifferentCircle = "holiday_event_mission_play_different_circle";
    }
}

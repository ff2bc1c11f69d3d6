/*
 * Sets up one round in which the human and bot players gather followers on a level scene that is
 * loaded additively. Start runs as a coroutine. It loads the saved map and waits for that level's
 * LevelController. It then builds the GameFlowController for the chosen mode and reads speed
 * tuning from RemoteVars. After that it places chests, works out spawn points, spawns the human,
 * the bots and the followers, and finally fires OnInitialized. Every spawned object goes through
 * AddToInstantiatedList, and the flow's end event calls EndGame, which hands that list to the
 * flow. The flow's start event calls StartGame, and a chest collision sets the flag read through
 * ShouldShowChest.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Linq;
using Five;
using Albeza;

namespace Follower
{
    /// <summary>
    /// There is one instance per game scene, reached through the SceneSingleton base. All set-up
    /// happens in the Start coroutine, so AllPlayers stays null until Start builds it, AllFollowers
    /// stays null until SpawnFollowers runs, and CurrentPlayer and GetFlow are null until their
    /// steps in Start. Code that reads those members should subscribe to OnInitialized, which fires
    /// only after all of them are filled. The static gameMode and gameMap fields keep their values
    /// after this object is destroyed.
    /// </summary>
    public class GameController : SceneSingleton<GameController>
    {
        /// <summary>
        /// Chooses which flow prefab Start loads from Resources under GameModes. The mode decides
        /// the flow controller, and the flow in turn decides player count, follower count, spawn
        /// rules and whether the view is randomized.
        /// </summary>
        public enum GameMode
        {
            /// <summary>
            /// Classic is member 0, so a stored mode of 0 selects it. The switch in Start also
            /// sends NULL and any number it does not recognise to the classic flow.
            /// </summary>
            Classic,
            /// <summary>
            /// Solo loads its own flow prefab. It is also the one mode in which a first-place
            /// finish does not count toward the rate prompt in EndGame.
            /// </summary>
            Solo,
            /// <summary>
            /// Stay loads its own flow prefab. Apart from choosing that path, this class treats it
            /// like Classic.
            /// </summary>
            Stay,
            /// <summary>
            /// This is the static default until Start reads the saved mode. Start casts a stored
            /// int to this enum, so reordering or inserting members would change which mode an
            /// existing saved number selects.
            /// </summary>
            NULL
        };

        /// <summary>
        /// The field is static, so the last mode survives after this controller is destroyed and
        /// can be read between games. Start overwrites it from SecurePrefs only after the level
        /// scene's LevelController exists. CurrentGameMode returns this same value, so it reads
        /// NULL until the first Start gets that far.
        /// </summary>
        public static GameMode gameMode = GameMode.NULL;
        /// <summary>
        /// Holds the name of the level scene Start loaded additively. It falls back to Level1 when
        /// the saved name cannot be loaded, and because it is static it keeps its value after this
        /// controller goes away.
        /// </summary>
        public static string gameMap;

        /// <summary>
        /// Invoked once, as the very last step of Start, after every player and follower exists.
        /// OnDestroy removes all of its listeners so that subscribers from this scene are not kept
        /// past it.
        /// </summary>
        public UnityEvent OnInitialized = new UnityEvent();

        /// <summary>
        /// chestPrefab is cloned up to five times in Start. Each clone must carry a ChestComponent,
        /// whose collision event is wired to OnPlayerCollideWithChest. directionalLight is turned
        /// to match a randomized view.
        /// </summary>
        [Header("GAME COMPONENTS")]
        public GameObject chestPrefab;
        /// <summary>
        /// Its y rotation is shifted by the POV's y angle when the flow randomizes the view. For
        /// example, a light at y 30 with a POV of 90 ends at y 120, so the shadows turn with the
        /// camera.
        /// </summary>
        public Transform directionalLight;

        /// <summary>
        /// Loaded by SpawnPlayer on its first call and reused for every later player and bot, so
        /// Resources is hit only once for it.
        /// </summary>
        private GameObject playerPrefab;
        /// <summary>
        /// Loaded only on the first SpawnPlayer call, using that call's bodyMeshId. Later calls
        /// reuse it whatever id they pass, and Start passes 1 every time.
        /// </summary>
        private GameObject playerMeshPrefab;
        /// <summary>
        /// The view rotation picked by RandomizePOV. It is passed to the camera and touch input,
        /// turns player meshes, and sets follower facing.
        /// </summary>
        public Quaternion POV => pov;
        /// <summary>
        /// The human's Player, assigned in Start right after SpawnPlayer and null before that
        /// point.
        /// </summary>
        public Player CurrentPlayer => player;
        /// <summary>
        /// Read from user_equipped_cosmetic in Start. Replacing cosmetic with hair or clothes in
        /// this id gives the human's hair and clothes prefab names.
        /// </summary>
        public string CurrentPlayerSkinId { get; set; }
        /// <summary>
        /// Read from user_equipped_circle in Start and used for the human's circle colour. That
        /// circle is removed from the pool before bots draw theirs.
        /// </summary>
        public string CurrentPlayerColorId { get; set; }
        /// <summary>
        /// Holds the human first and then bots in spawn order. SpawnFollowers depends on this order
        /// when it hands out starting followers, because follower i goes to allPlayers[i].
        /// </summary>
        public List<Player> AllPlayers => allPlayers;
        /// <summary>
        /// Replaced by a new list on every SpawnFollowers call, so it holds only the followers from
        /// the latest call.
        /// </summary>
        public List<FollowerComponent> AllFollowers => allFollowers;
        /// <summary>
        /// Null until Start has instantiated the mode's flow prefab.
        /// </summary>
        public GameFlowController GetFlow => flow;
        public GameMode CurrentGameMode => gameMode;
        public bool GameStarted => gameStarted;
        public bool GameEnded => gameEnded;
        /// <summary>
        /// Falls back to 0 while flow is still null, so a caller polling during loading gets zero
        /// instead of a null reference error.
        /// </summary>
        public int TotalFollowers => flow == null ? 0 : flow.TotalFollowers();
        /// <summary>
        /// Same guard as TotalFollowers. Once flow exists, Start uses this count for spawn points,
        /// bots and circle sizes.
        /// </summary>
        public int TotalPlayers => flow == null ? 0 : flow.TotalPlayers();
        /// <summary>
        /// The base speed comes from RemoteVars in Start. Per-level multipliers are copied
        /// separately into each Player's levelUpData by SpawnPlayer.
        /// </summary>
        public float PlayerBaseSpeed => playerBaseSpeed;
        /// <summary>
        /// Base follower speed from RemoteVars. SpawnFollowers uses it as the starting velocity of
        /// each follower that begins attached to a player.
        /// </summary>
        public float FollowerBaseSpeed => followerBaseSpeed;
        /// <summary>
        /// Becomes true on the first chest collision. Nothing in this class sets it back to false,
        /// so it stays true for the rest of the game.
        /// </summary>
        public bool ShouldShowChest => shouldShowChest;

        /// <summary>
        /// Holds the same object as CurrentPlayer. Start assigns it from SpawnPlayer and again
        /// after the player is added to allPlayers.
        /// </summary>
        Player player;
        /// <summary>
        /// Given a capacity equal to the flow's player count. The human is added before any bot, so
        /// index 0 is always the human.
        /// </summary>
        List<Player> allPlayers;
        List<FollowerComponent> allFollowers;
        /// <summary>
        /// Chest clones made in Start, kept so that one collision can hide every chest at once.
        /// </summary>
        List<GameObject> allChests;
        /// <summary>
        /// Membership index for allInstantiatedGameObject. Only key presence is checked; the stored
        /// bool is never read.
        /// </summary>
        Dictionary<GameObject, bool> allInstantiatedGameObjectDict;
        /// <summary>
        /// Every tracked object in first-added order. EndGame hands it to the flow controller.
        /// </summary>
        List<GameObject> allInstantiatedGameObject;
        /// <summary>
        /// Pool of bot display names. Each bot takes a random entry, which is then removed, so a
        /// slot is used at most once per game. Entries that appear more than once can still be
        /// drawn once per copy. Because this is an instance field initialized inline, each new
        /// controller starts with the full pool. The pool must hold at least one name per bot.
        /// </summary>
        List<string> allBotNames = new List<string>() {"TheDashingGamer",
                                                        "gamePeriodic",
                                                        "Maniacalgame",
                                                        "Gruesomegame",
                                                        "Capablegame",
                                                        "Swelteringgame",
                                                        "Squaregame",
                                                        "Alluringgame",
                                                        "Materialisticgame",
                                                        "Scatteredgame",
                                                        "Lategame",
                                                        "Woodengame",
                                                        "Importantgame",
                                                        "Uninterestedman",
                                                        "Tenman",
                                                        "Parchedman",
                                                        "Obsceneman",
                                                        "Averageman",
                                                        "Blue-eyedman",
                                                        "Fluffyman",
                                                        "Tiredman",
                                                        "Clearman",
                                                        "Swankyman",
                                                        "Tallman",
                                                        "Presentman",
                                                        "Luxuriantman",
                                                        "Deeplyman",
                                                        "Manyman",
                                                        "Illman",
                                                        "Vagabondman",
                                                        "Happyman",
                                                        "Gleamingman",
                                                        "Fearfulman",
                                                        "Thirstyman",
                                                        "Quietman",
                                                        "Woozyman",
                                                        "Habitualman",
                                                        "Uptightman",
                                                        "Nostalgicman",
                                                        "Difficultman",
                                                        "Paltryman",
                                                        "Garrulousman",
                                                        "Rigidman",
                                                        "Puzzledman",
                                                        "Waitingman",
                                                        "Immenseman",
                                                        "Tenderman",
                                                        "Tightman",
                                                        "Incompetentman",
                                                        "Familiarman",
                                                        "Handsomelygirl",
                                                        "Mushygirl",
                                                        "Materialgirl",
                                                        "Optimalgirl",
                                                        "Omniscientgirl",
                                                        "Crowdedgirl",
                                                        "Seriousgirl",
                                                        "Depressedgirl",
                                                        "Lethalgirl",
                                                        "Haplessgirl",
                                                        "Adhocgirl",
                                                        "Coolgirl",
                                                        "Victoriousgirl",
                                                        "Fullgirl",
                                                        "Awaregirl",
                                                        "Devilishgirl",
                                                        "Gloriousgirl",
                                                        "Amusinggirl",
                                                        "Valuablegirl",
                                                        "Naughtygirl",
                                                        "Cowardlygirl",
                                                        "Sharpgirl",
                                                        "Actuallygirl",
                                                        "Madlygirl",
                                                        "Languidgirl",
                                                        "Ninegirl",
                                                        "High-pitchedgirl",
                                                        "Generalgirl",
                                                        "Deadpangirl",
                                                        "Hushedgirl",
                                                        "Thirdgirl",
                                                        "Biggirl",
                                                        "Hulkinggirl",
                                                        "Screechingboy",
                                                        "Moaningboy",
                                                        "Thankfulboy",
                                                        "Typicalboy",
                                                        "Consciousboy",
                                                        "Succinctboy",
                                                        "Grumpyboy",
                                                        "Waggishboy",
                                                        "Littleboy",
                                                        "Tellingboy",
                                                        "Obtainableboy",
                                                        "Coherentboy",
                                                        "Redboy",
                                                        "Markedboy",
                                                        "Steadyboy",
                                                        "Blueboy",
                                                        "Fascinatedboy",
                                                        "Judiciousboy",
                                                        "Physicalboy",
                                                        "Miniatureboy",
                                                        "Bumpyguy",
                                                        "Openguy",
                                                        "Electricguy",
                                                        "Kaputguy",
                                                        "Jollyguy",
                                                        "Historicalguy",
                                                        "Phobicguy",
                                                        "Closedguy",
                                                        "Smallguy",
                                                        "Panoramicguy",
                                                        "Aggressiveguy",
                                                        "Pleasantguy",
                                                        "Giganticguy",
                                                        "Axiomaticguy",
                                                        "Exclusiveguy",
                                                        "Impossibleguy",
                                                        "Tenuousguy",
                                                        "Forgetfulguy",
                                                        "Internalguy",
                                                        "Femaleguy",
                                                        "Weakguy",
                                                        "Superbguy",
                                                        "Dustyguy",
                                                        "Psychoticguy",
                                                        "Meekguy",
                                                        "Militaryguy",
                                                        "Macabreguy",
                                                        "Scintillatingguy",
                                                        "Adamantguy",
                                                        "Naturalguy",
                                                        "Accidentalguy",
                                                        "Busyguy",
                                                        "Enchantingguy",
                                                        "Righteousguy",
                                                        "Vivaciousguy",
                                                        "Instinctiveguy",
                                                        "Majesticguy",
                                                        "Youthfulguy",
                                                        "Pricklyguy",
                                                        "Bizarreguy",
                                                        "Drearyguy",
                                                        "Jadedguy",
                                                        "Fatguy",
                                                        "Waryguy",
                                                        "Unsightlyguy",
                                                        "coolMerciful",
                                                        "coolKindhearted",
                                                        "coolFeigned",
                                                        "coolThreatening",
                                                        "coolMalicious",
                                                        "coolElegant",
                                                        "coolDefeated",
                                                        "coolCheap",
                                                        "coolUnbiased",
                                                        "coolCeaseless",
                                                        "coolSable",
                                                        "coolVenomous",
                                                        "coolProductive",
                                                        "coolHalting",
                                                        "coolPastoral",
                                                        "coolTranquil",
                                                        "coolFearless",
                                                        "coolHumdrum",
                                                        "coolDear",
                                                        "coolGodly",
                                                        "coolLearned",
                                                        "coolMellow",
                                                        "coolDeranged",
                                                        "coolZippy",
                                                        "coolFive",
                                                        "coolThin",
                                                        "coolVague",
                                                        "coolMute",
                                                        "coolClever",
                                                        "coolMelted",
                                                        "coolOld-fashioned",
                                                        "coolJumbled",
                                                        "coolPlacid",
                                                        "coolWild",
                                                        "coolEager",
                                                        "coolRoomy",
                                                        "coolTart",
                                                        "coolOpposite",
                                                        "coolElite",
                                                        "coolBlack-and-white",
                                                        "coolTeeny",
                                                        "crazyBoring",
                                                        "crazyDapper",
                                                        "crazyFunny",
                                                        "crazySubsequent",
                                                        "crazySedate",
                                                        "crazyMassive",
                                                        "crazyExtra-small",
                                                        "crazyBustling",
                                                        "crazyWry",
                                                        "crazySquealing",
                                                        "crazyAdhesive",
                                                        "crazyHissing",
                                                        "crazySloppy",
                                                        "crazyHanging",
                                                        "crazyFumbling",
                                                        "crazyBrief",
                                                        "crazyLean",
                                                        "Giantspeed",
                                                        "Capriciousspeed",
                                                        "Uniquespeed",
                                                        "Obeisantspeed",
                                                        "Vacuousspeed",
                                                        "Aloofspeed",
                                                        "Preciousspeed",
                                                        "Defectivespeed",
                                                        "Vastspeed",
                                                        "Aheadspeed",
                                                        "Resonantspeed",
                                                        "Threespeed",
                                                        "Tanspeed",
                                                        "Teeny-tinyspeed",
                                                        "MrResolute",
                                                        "MrVengeful",
                                                        "MrSpotless",
                                                        "MrGood",
                                                        "MrCraven",
                                                        "MrEquable",
                                                        "MrBright",
                                                        "MrGreedy",
                                                        "MrKnowledgeable",
                                                        "MrCooing",
                                                        "MrViolet",
                                                        "MrTough",
                                                        "MrLucky",
                                                        "MrDeep",
                                                        "MrPale",
                                                        "MrEminent",
                                                        "MrEvasive",
                                                        "ladySecond-hand",
                                                        "ladySick",
                                                        "ladyExciting",
                                                        "ladyAshamed",
                                                        "ladyDysfunctional",
                                                        "ladyPlastic",
                                                        "ladyPlant",
                                                        "ladyVarious",
                                                        "ladyNervous",
                                                        "ladyOafish",
                                                        "ladyUnequaled",
                                                        "ladyKeen",
                                                        "ladyLeft",
                                                        "ladyTerrific",
                                                        "ladyLumpy",
                                                        "ladyHarsh",
                                                        "ladyRepulsive",
                                                        "ladyLopsided",
                                                        "ladyStrange",
                                                        "ladyFragile",
                                                        "ladyGroovy",
                                                        "ladyClean",
                                                        "ladyErratic",
                                                        "omgKnowing",
                                                        "omgAlike",
                                                        "omgMakeshift",
                                                        "omgTame",
                                                        "omgImpartial",
                                                        "omgProfuse",
                                                        "omgRound",
                                                        "omgWarlike",
                                                        "omgDelightful",
                                                        "omgAncient",
                                                        "omgBerserk",
                                                        "omgHypnotic",
                                                        "omgLowly",
                                                        "omgCheerful",
                                                        "omgExotic",
                                                        "omgAdaptable",
                                                        "omgMixed",
                                                        "omgUntidy",
                                                        "omgHesitant",
                                                        "omgColossal",
                                                        "omgAgonizing",
                                                        "omgPowerful",
                                                        "omgFriendly",
                                                        "omgHeartbreaking",
                                                        "omgAdorable",
                                                        "omgSneaky",
                                                        "IncredibleUnnatural",
                                                        "IncredibleScrawny",
                                                        "IncredibleTightfisted",
                                                        "IncredibleAbhorrent",
                                                        "IncredibleQuirky",
                                                        "IncrediblePainstaking",
                                                        "IncrediblePoor",
                                                        "IncredibleCallous",
                                                        "IncredibleLonging",
                                                        "IncredibleErect",
                                                        "IncredibleAlert",
                                                        "IncredibleTowering",
                                                        "IncredibleStaking",
                                                        "IncredibleArrogant",
                                                        "IncredibleNippy",
                                                        "JackImpolite",
                                                        "JackMale",
                                                        "JackNoiseless",
                                                        "JackUnwritten",
                                                        "JackEconomic",
                                                        "JackTruculent",
                                                        "JackSqualid",
                                                        "JackFlat",
                                                        "JackBewildered",
                                                        "JackPsychedelic",
                                                        "JackFew",
                                                        "JackNeedless",
                                                        "AboundingSamurai",
                                                        "WearySamurai",
                                                        "AngrySamurai",
                                                        "VoraciousSamurai",
                                                        "SillySamurai",
                                                        "PossessiveSamurai",
                                                        "LoudSamurai",
                                                        "RedundantSamurai",
                                                        "FalseSamurai",
                                                        "NaiveSamurai",
                                                        "SpitefulSamurai",
                                                        "LowSamurai",
                                                        "RelievedSamurai",
                                                        "Heavenlyfighter",
                                                        "Twofighter",
                                                        "Curvedfighter",
                                                        "Lavishfighter",
                                                        "Pumpedfighter",
                                                        "Bouncyfighter",
                                                        "Steepfighter",
                                                        "Sorefighter",
                                                        "Talentedfighter",
                                                        "Youngfighter",
                                                        "Moldyfighter",
                                                        "Courageousfighter",
                                                        "Guardedfighter",
                                                        "Crookedfighter",
                                                        "Efficaciousfighter",
                                                        "Wrongfighter",
                                                        "Easyfighter",
                                                        "ChefPremium",
                                                        "ChefOceanic",
                                                        "ChefKindly",
                                                        "ChefJobless",
                                                        "ChefPuny",
                                                        "ChefUnkempt",
                                                        "ChefExuberant",
                                                        "ChefPuffy",
                                                        "ChefLong",
                                                        "ChefIrritating",
                                                        "ChefGoofy",
                                                        "ChefKind",
                                                        "ChefLyrical",
                                                        "ChefPainful",
                                                        "ChefChubby",
                                                        "ChefSturdy",
                                                        "ChefEight",
                                                        "ChefWilling",
                                                        "ChefExtra-large",
                                                        "ChefReal",
                                                        "ChefNifty",
                                                        "ChefLevel",
                                                        "ChefTense",
                                                        "ChefSeemly",
                                                        "ChefShaky",
                                                        "ChefFuzzy",
                                                        "ChefFestive",
                                                        "ChefLike",
                                                        "ChefSpectacular",
                                                        "ChefAbaft",
                                                        "ChefNappy",
                                                        "ChefLight",
                                                        "ChefBest",
                                                        "ChefOne",
                                                        "ChefConfused",
                                                        "ChefLimping",
                                                        "ChefDecisive",
                                                        "ChefInsidious",
                                                        "ChefTricky",
                                                        "ChefDescriptive",
                                                        "ChefQuack",
                                                        "ChefResponsible",
                                                        "ChefBawdy",
                                                        "ChefAbstracted",
                                                        "ChefNervous",
                                                        "ChefOafish",
                                                        "ChefUnequaled",
                                                        "ChefKeen",
                                                        "ChefLeft",
                                                        "ChefLewd",
                                                        "ChefUnaccountable",
                                                        "ChefClumsy",
                                                        "ChefStiff",
                                                        "ChefSix",
                                                        "ChefTasteless",
                                                        "ChefBoundless",
                                                        "ChefDaily",
                                                        "ChefTiresome",
                                                        "ChefSubstantial",
                                                        "Wigglyface",
                                                        "Brawnyface",
                                                        "Nonstopface",
                                                        "Wetface",
                                                        "Stupidface",
                                                        "Sordidface",
                                                        "Changeableface",
                                                        "Jaggedface",
                                                        "Momentousface",
                                                        "Elfinface",
                                                        "Unevenface",
                                                        "Sleepyface",
                                                        "Safeface",
                                                        "Understoodface",
                                                        "Entertainingface",
                                                        "Healthyface",
                                                        "Unsightlyface",
                                                        "Mercifulface",
                                                        "Kindheartedface",
                                                        "Feignedface",
                                                        "Threateningface",
                                                        "Maliciousface",
                                                        "Elegantface",
                                                        "Defeatedface",
                                                        "Cheapface",
                                                        "Unbiasedface",
                                                        "Ceaselessface",
                                                        "Sableface",
                                                        "Venomousface",
                                                        "Productiveface",
                                                        "Haltingface",
                                                        "Pastoralface",
                                                        "Tranquilface",
                                                        "Fearlessface",
                                                        "Humdrumface",
                                                        "Dearface",
                                                        "Godlyface",
                                                        "Learnedface",
                                                        "Mellowface",
                                                        "Abrasiveface",
                                                        "Unhealthyface",
                                                        "Roastedface",
                                                        "Vigorousface",
                                                        "Boilingface",
                                                        "Colorfulface",
                                                        "Obsequiousface",
                                                        "Specialface",
                                                        "Meatyface",
                                                        "Unrulyface",
                                                        "Wateryface",
                                                        "Smartface",
                                                        "Normalface",
                                                        "Rampantface",
                                                        "Perfectface",
                                                        "Slimyface",
                                                        "Chivalrousface",
                                                        "Suddenface",
                                                        "Cuddlyface",
                                                        "Hugeface",
                                                        "Wrathfulface",
                                                        "Raspyface",
                                                        "Lamentableface",
                                                        "Quaintface",
                                                        "Coldface",
                                                        "Guiltlessface",
                                                        "Thickface",
                                                        "Livingface",
                                                        "Nebulousface",
                                                        "Yieldingface",
                                                        "Mysteriousface",
                                                        "Subduedface",
                                                        "Wiryface",
                                                        "BrightSuit",
                                                        "ToothsomeSuit",
                                                        "Far-flungSuit",
                                                        "AbsorbingSuit",
                                                        "DisillusionedSuit",
                                                        "ApatheticSuit",
                                                        "StingySuit",
                                                        "CertainSuit",
                                                        "QuixoticSuit",
                                                        "AmazingSuit",
                                                        "StormySuit",
                                                        "RemarkableSuit",
                                                        "SpookySuit",
                                                        "StripedSuit",
                                                        "DebonairSuit",
                                                        "MarriedSuit",
                                                        "LameSuit",
                                                        "BrokenSuit",
                                                        "CurlySuit",
                                                        "Wide-eyedSuit",
                                                        "AbashedSuit",
                                                        "PublicSuit",
                                                        "FlimsySuit",
                                                        "Superficialsuit",
                                                        "Gabbysuit",
                                                        "Ablazesuit",
                                                        "Curioussuit",
                                                        "Calculatinghunter",
                                                        "Icyhunter",
                                                        "Previoushunter",
                                                        "Pushyhunter",
                                                        "Earlyhunter",
                                                        "Ill-fatedhunter",
                                                        "Slowhunter",
                                                        "Helplesshunter",
                                                        "Carelesshunter",
                                                        "Familiarhunter",
                                                        "Handsomelyhunter",
                                                        "Mushyhunter",
                                                        "Materialhunter",
                                                        "Optimalhunter",
                                                        "Omniscienthunter",
                                                        "Crowdedhunter",
                                                        "Serioushunter",
                                                        "Depressedhunter",
                                                        "Lethalhunter",
                                                        "Haplesshunter",
                                                        "Adhochunter",
                                                        "Coolhunter",
                                                        "Victorioushunter",
                                                        "Fullhunter",
                                                        "Awarehunter",
                                                        "Devilishhunter",
                                                        "Glorioushunter",
                                                        "Amusinghunter",
                                                        "Valuablehunter",
                                                        "Naughtyhunter",
                                                        "Cowardlyhunter",
                                                        "Sharphunter",
                                                        "Actuallyhunter",
                                                        "Madlyhunter",
                                                        "Languidhunter",
                                                        "Ninehunter",
                                                        "High-pitchedhunter",
                                                        "darkDear",
                                                        "darkGodly",
                                                        "darkLearned",
                                                        "darkMellow",
                                                        "darkDeranged",
                                                        "darkZippy",
                                                        "darkFive",
                                                        "darkThin",
                                                        "darkVague",
                                                        "darkMute",
                                                        "darkClever",
                                                        "darkMelted",
                                                        "lordOld-fashioned",
                                                        "lordJumbled",
                                                        "lordPlacid",
                                                        "lordWild",
                                                        "lordEager",
                                                        "lordRoomy",
                                                        "lordTart",
                                                        "lordOpposite",
                                                        "lordElite",
                                                        "lordBlack-and-white",
                                                        "lordTeeny",
                                                        "lordBoring",
                                                        "lordDapper",
                                                        "lordFunny",
                                                        "lordSubsequent",
                                                        "lordSedate",
                                                        "lordMassive",
                                                        "lordExtra-small",
                                                        "lordAccurate",
                                                        "lordItchy",
                                                        "lordFast",
                                                        "lordFluttering",
                                                        "lordPlausible",
                                                        "lordSuper",
                                                        "lordRobust",
                                                        "lordAwful",
                                                        "lordGaping",
                                                        "lordLarge",
                                                        "lordSore",
                                                        "lordDazzling",
                                                        "lordPurple",
                                                        "lordGrouchy",
                                                        "robotWorthless",
                                                        "robotDispensable",
                                                        "robotUnarmed",
                                                        "robotOrdinary",
                                                        "robotDelicate",
                                                        "robotAcoustic",
                                                        "robotAssorted",
                                                        "robotLoutish",
                                                        "robotBelligerent",
                                                        "Gainfulrobot",
                                                        "Highrobot",
                                                        "Shiveringrobot",
                                                        "Jumpyrobot",
                                                        "Amusedrobot",
                                                        "Didacticrobot",
                                                        "Detailedrobot",
                                                        "Harmoniousrobot",
                                                        "Bluerobot",
                                                        "Fascinatedrobot",
                                                        "Judiciousrobot",
                                                        "Physicalrobot",
                                                        "Miniaturerobot",
                                                        "Bumpyrobot",
                                                        "Openrobot",
                                                        "Electricrobot",
                                                        "Kaputrobot",
                                                        "Jollyrobot",
                                                        "Historicalrobot",
                                                        "Phobicrobot",
                                                        "Closedrobot",
                                                        "Smallrobot",
                                                        "Panoramicrobot",
                                                        "Aggressiverobot",
                                                        "Pleasantrobot",
                                                        "Giganticrobot",
                                                        "Axiomaticrobot",
                                                        "Exclusiverobot",
                                                        "Impossiblerobot",
                                                        "Tenuousrobot",
                                                        "Forgetfulrobot",
                                                        "Internalrobot",
                                                        "Femalerobot",
                                                        "Weakrobot",
                                                        "Superbrobot",
                                                        "Dustyrobot",
                                                        "Psychoticrobot",
                                                        "Meekrobot",
                                                        "Militaryrobot",
                                                        "Macabrerobot",
                                                        "Scintillatingrobot",
                                                        "Adamantrobot",
                                                        "Naturalrobot",
                                                        "Accidentalrobot",
                                                        "Discreetrobot",
                                                        "Romanticrobot",
                                                        "Petiterobot",
                                                        "Versedrobot",
                                                        "Energeticrobot",
                                                        "Abrasiverobot",
                                                        "Unhealthyrobot",
                                                        "Roastedrobot",
                                                        "Vigorousrobot",
                                                        "Boilingrobot",
                                                        "Colorfulrobot",
                                                        "Obsequiousrobot",
                                                        "alphaSpecial",
                                                        "alphaMeaty",
                                                        "alphaUnruly",
                                                        "alphaWatery",
                                                        "alphaSmart",
                                                        "alphaNormal",
                                                        "alphaRampant",
                                                        "alphaPerfect",
                                                        "alphaSlimy",
                                                        "alphaChivalrous",
                                                        "alphaSudden",
                                                        "alphaCuddly",
                                                        "alphaHuge",
                                                        "alphaWrathful",
                                                        "alphaRaspy",
                                                        "alphaLamentable",
                                                        "alphaQuaint",
                                                        "alphaCold",
                                                        "alphaGuiltless",
                                                        "alphaThick",
                                                        "alphaLiving",
                                                        "NebulousPuppy",
                                                        "YieldingPuppy",
                                                        "MysteriousPuppy",
                                                        "SubduedPuppy",
                                                        "WiryPuppy",
                                                        "BrightPuppy",
                                                        "ToothsomePuppy",
                                                        "Far-flungPuppy",
                                                        "AbsorbingPuppy",
                                                        "DisillusionedPuppy",
                                                        "ApatheticPuppy",
                                                        "StingyPuppy",
                                                        "CertainPuppy",
                                                        "QuixoticPuppy",
                                                        "AmazingPuppy",
                                                        "StormyPuppy",
                                                        "UnsuitablePuppy",
                                                        "DecorousPuppy",
                                                        "DiscreetPuppy",
                                                        "RomanticPuppy",
                                                        "PetitePuppy",
                                                        "VersedPuppy",
                                                        "EnergeticPuppy",
                                                        "AbrasivePuppy",
                                                        "UnhealthyPuppy",
                                                        "RoastedPuppy",
                                                        "VigorousPuppy",
                                                        "BoilingPuppy",
                                                        "ColorfulPuppy",
                                                        "ObsequiousPuppy",
                                                        "SpecialPuppy",
                                                        "MeatyPuppy",
                                                        "UnrulyPuppy",
                                                        "WateryPuppy",
                                                        "SmartPuppy",
                                                        "NormalPuppy",
                                                        "RampantPuppy",
                                                        "PerfectPuppy",
                                                        "SlimyPuppy",
                                                        "ChivalrousPuppy",
                                                        "SuddenPuppy",
                                                        "CuddlyPuppy",
                                                        "HugePuppy",
                                                        "WrathfulPuppy",
                                                        "RaspyPuppy",
                                                        "LamentablePuppy",
                                                        "QuaintPuppy",
                                                        "ColdPuppy",
                                                        "GuiltlessPuppy",
                                                        "ThickPuppy",
                                                        "LivingPuppy",
                                                        "NebulousPuppy",
                                                        "YieldingPuppy",
                                                        "MysteriousPuppy",
                                                        "SubduedPuppy",
                                                        "WiryPuppy",
                                                        "BrightPuppy",
                                                        "ToothsomePuppy",
                                                        "Far-flungFighter",
                                                        "AbsorbingFighter",
                                                        "DisillusionedFighter",
                                                        "ApatheticFighter",
                                                        "StingyFighter",
                                                        "CertainFighter",
                                                        "QuixoticFighter",
                                                        "MoaningFighter",
                                                        "ThankfulFighter",
                                                        "TypicalFighter",
                                                        "ConsciousFighter",
                                                        "SuccinctFighter",
                                                        "GrumpyFighter",
                                                        "WaggishFighter",
                                                        "LittleFighter",
                                                        "TellingFighter",
                                                        "ObtainableFighter",
                                                        "CoherentFighter",
                                                        "RedFighter",
                                                        "MarkedFighter",
                                                        "SteadyFighter",
                                                        "SqueamishFighter",
                                                        "FamousFighter",
                                                        "TediousFighter",
                                                        "TruthfulFighter",
                                                        "SincereFighter",
                                                        "AbusiveFighter",
                                                        "MatureFighter",
                                                        "ShortFighter",
                                                        "SilentFighter",
                                                        "NeedyFighter",
                                                        "CaringFighter",
                                                        "GracefulFighter",
                                                        "UnusualFighter",
                                                        "marioChunky",
                                                        "marioDraconian",
                                                        "marioDull",
                                                        "marioGlib",
                                                        "marioProbable",
                                                        "marioHorrible",
                                                        "marioHalf",
                                                        "marioAccessible",
                                                        "marioGlossy",
                                                        "marioNosy",
                                                        "marioWitty",
                                                        "marioOverjoyed",
                                                        "marioWicked",
                                                        "marioProud",
                                                        "marioUnadvised",
                                                        "marioTrue",
                                                        "marioOffbeat",
                                                        "marioElderly",
                                                        "marioIncandescent",
                                                        "marioCluttered",
                                                        "marioRural",
                                                        "marioViolent",
                                                        "marioWholesale",
                                                        "marioTacit",
                                                        "marioTested",
                                                        "marioSpotted",
                                                        "marioSnobbish",
                                                        "marioSwift",
                                                        "marioSalty",
                                                        "marioDistinct",
                                                        "Simplemario",
                                                        "Damagedmario",
                                                        "Pastmario",
                                                        "Strongmario",
                                                        "Firstmario",
                                                        "Livelymario",
                                                        "Grandiosemario",
                                                        "Giddymario",
                                                        "Greatmario",
                                                        "Reminiscentmario",
                                                        "Tensemario",
                                                        "Smellymario",
                                                        "Priceymario",
                                                        "Beneficialmario",
                                                        "Lonelymario",
                                                        "Incrediblemario",
                                                        "Tastefulmario",
                                                        "InquisitiveMario",
                                                        "PeacefulMario",
                                                        "EarsplittingMario",
                                                        "EnviousMario",
                                                        "EncouragingMario",
                                                        "ZonkedMario",
                                                        "HollowMario",
                                                        "TroubledMario",
                                                        "DeadMario",
                                                        "RoyalMario",
                                                        "ParsimoniousMario",
                                                        "AjarMario",
                                                        "BillowyMario",
                                                        "OvalMario",
                                                        "AcidicMario",
                                                        "HilariousMario",
                                                        "ExpensiveMario",
                                                        "DeafeningMario",
                                                        "WealthyMario",
                                                        "HotJack",
                                                        "DesertedJack",
                                                        "NondescriptJack",
                                                        "AbundantJack",
                                                        "MagicalJack",
                                                        "NumerousJack",
                                                        "EfficientJack",
                                                        "CompleteJack",
                                                        "ObsoleteJack",
                                                        "SoggyJack",
                                                        "HomelessJack",
                                                        "WhiteJack",
                                                        "WindyJohn",
                                                        "TerribleJohn",
                                                        "SpuriousJohn",
                                                        "DustyJohn",
                                                        "HurtJohn",
                                                        "MereJohn",
                                                        "DomineeringJohn",
                                                        "UnequalJohn",
                                                        "ObedientJohn",
                                                        "UltraJohn",
                                                        "GamyJohn",
                                                        "LewdJohn",
                                                        "UnaccountableJohn",
                                                        "ClumsyJohn",
                                                        "StiffJohn",
                                                        "SixJohn",
                                                        "TastelessJohn",
                                                        "BoundlessJohn",
                                                        "DailyPaul",
                                                        "TiresomePaul",
                                                        "SubstantialPaul",
                                                        "WigglyPaul",
                                                        "BrawnyPaul",
                                                        "NonstopPaul",
                                                        "WetPaul",
                                                        "StupidPaul",
                                                        "SordidPaul",
                                                        "ChangeablePaul",
                                                        "JaggedPaul",
                                                        "MomentousPaul",
                                                        "ElfinPaul",
                                                        "UnevenPaul",
                                                        "SleepyPaul",
                                                        "SafePaul",
                                                        "UnderstoodPaul",
                                                        "DavidEntertaining",
                                                        "DavidHealthy",
                                                        "DavidUnsightly",
                                                        "DavidMerciful",
                                                        "DavidKindhearted",
                                                        "DavidFeigned",
                                                        "DavidThreatening",
                                                        "DavidKaput",
                                                        "DavidJolly",
                                                        "DavidHistorical",
                                                        "DavidPhobic",
                                                        "DavidClosed",
                                                        "DavidSmall",
                                                        "DavidPanoramic",
                                                        "DavidAggressive",
                                                        "DavidPleasant",
                                                        "GiganticChris",
                                                        "AxiomaticChris",
                                                        "ExclusiveChris",
                                                        "ImpossibleChris",
                                                        "TenuousChris",
                                                        "ForgetfulChris",
                                                        "InternalChris",
                                                        "FemaleChris",
                                                        "WeakChris",
                                                        "SuperbChris",
                                                        "DustyChris",
                                                        "PsychoticChris",
                                                        "MeekChris",
                                                        "MilitaryChris",
                                                        "MacabreChris",
                                                        "ScintillatingChris",
                                                        "AdamantChris",
                                                        "NaturalChris",
                                                        "AccidentalChris",
                                                        "BusyChris",
                                                        "EnchantingChris",
                                                        "RighteousChris",
                                                        "VivaciousChris",
                                                        "InstinctiveChris",
                                                        "SteadfastBen",
                                                        "ClassyBen",
                                                        "GrayBen",
                                                        "ComfortableBen",
                                                        "ImportedBen",
                                                        "CreepyBen",
                                                        "BrownBen",
                                                        "ShallowBen",
                                                        "SeparateBen",
                                                        "FourBen",
                                                        "HatefulBen",
                                                        "EndurableBen",
                                                        "FaintBen",
                                                        "RusticBen",
                                                        "MiscreantBen",
                                                        "DynamicBen",
                                                        "AttractiveBen",
                                                        "ReconditeFever",
                                                        "DangerousFever",
                                                        "ShinyFever",
                                                        "DirtyFever",
                                                        "BashfulFever",
                                                        "GlamorousFever",
                                                        "UttermostFever",
                                                        "AnnoyingFever",
                                                        "SmilingFever",
                                                        "AlcoholicFever",
                                                        "ScaredFever",
                                                        "ShrillFever",
                                                        "FlakyFever",
                                                        "CruelFever",
                                                        "FabulousFever",
                                                        "SpikyFever",
                                                        "AmbiguousFever",
                                                        "NarrowFever",
                                                        "NeighborlyFever",
                                                        "TawdryFever",
                                                        "RattyFever",
                                                        "UnableFever",
                                                        "OvertFever",
                                                        "SecondFever",
                                                        "SmoothFever",
                                                        "SmoggyFever",
                                                        "TremendousFever",
                                                        "SomberFever",
                                                        "BitterFever",
                                                        "IdioticFever",
                                                        "PoisedFever",
                                                        "RambunctiousZone",
                                                        "ScaryZone",
                                                        "IckyZone",
                                                        "Bite-sizedZone",
                                                        "VulgarZone",
                                                        "BeautifulZone",
                                                        "IrateZone",
                                                        "PuzzlingZone",
                                                        "BurlyZone",
                                                        "InfamousZone",
                                                        "NoisyZone",
                                                        "CarefulZone",
                                                        "SlimZone",
                                                        "GrotesqueZone",
                                                        "SecretZone",
                                                        "FreeZone",
                                                        "AfraidZone",
                                                        "MotionlessZone",
                                                        "RacialZone",
                                                        "EmbarrassedZone",
                                                        "IntelligentZone",
                                                        "FunctionalZone",
                                                        "LaughableZone",
                                                        "FrequentZone",
                                                        "FlashyZone",
                                                        "ZanyZone",
                                                        "ModernZone",
                                                        "NiceZone",
                                                        "MeaslyZone",
                                                        "AwakeZone",
                                                        "CuteZone",
                                                        "TangibleZone",
                                                        "AmuckZone",
                                                        "NumberlessZone",
                                                        "UpbeatLove",
                                                        "IgnorantLove",
                                                        "WholesaleLove",
                                                        "TacitLove",
                                                        "TestedLove",
                                                        "SpottedLove",
                                                        "SnobbishLove",
                                                        "SwiftLove",
                                                        "SaltyLove",
                                                        "DistinctLove",
                                                        "SimpleLove",
                                                        "DamagedLove",
                                                        "PastLove",
                                                        "StrongLove",
                                                        "FirstLove",
                                                        "OpenLove",
                                                        "ElectricLove",
                                                        "KaputLove",
                                                        "JollyLove",
                                                        "HistoricalLove",
                                                        "PhobicLove",
                                                        "ClosedLove",
                                                        "SmallLove",
                                                        "PanoramicLove",
                                                        "AggressiveLove",
                                                        "PleasantLove",
                                                        "GiganticLove",
                                                        "AxiomaticLove",
                                                        "ExclusiveLove",
                                                        "ImpossibleLove",
                                                        "TenuousLove",
                                                        "ForgetfulLove",
                                                        "InternalLove",
                                                        "FemaleLove",
                                                        "WeakLove",
                                                        "SuperbLove",
                                                        "DustyLove",
                                                        "PsychoticLove",
                                                        "MeekLove",
                                                        "MilitaryLove",
                                                        "MacabreLove",
                                                        "ScintillatingLove",
                                                        "AdamantLove",
                                                        "NaturalLove",
                                                        "AccidentalLove",
                                                        "BusyLove",
                                                        "EnchantingLove",
                                                        "RighteousLove",
                                                        "VivaciousLove",
                                                        "InstinctiveLove",
                                                        "MajesticLove",
                                                        "YouthfulLove",
                                                        "PricklyLove",
                                                        "BizarreLove",
                                                        "DrearyLove",
                                                        "JadedLove",
                                                        "FatLove",
                                                        "WaryLove",
                                                        "FurryLove",
                                                        "VolatileLove",
                                                        "HolisticLove",
                                                        "ChillyFun",
                                                        "HighfalutinFun",
                                                        "JuvenileFun",
                                                        "GreyFun",
                                                        "DisastrousFun",
                                                        "SkinnyFun",
                                                        "FrightenedFun",
                                                        "ZestyFun",
                                                        "HeadyFun",
                                                        "Well-to-doFun",
                                                        "BadFun",
                                                        "NauseatingFun",
                                                        "RitzyFun",
                                                        "BoredFun",
                                                        "BentFun",
                                                        "UnsuitableFun",
                                                        "DecorousFun",
                                                        "DiscreetFun",
                                                        "RomanticFun",
                                                        "PetiteFun",
                                                        "VersedFun",
                                                        "EnergeticFun",
                                                        "AbrasiveFun",
                                                        "UnhealthyFun",
                                                        "RoastedFun",
                                                        "VigorousFun",
                                                        "BoilingFun",
                                                        "ColorfulFun",
                                                        "ObsequiousFun",
                                                        "SpecialFun",
                                                        "MeatyFun",
                                                        "UnrulyFun",
                                                        "WateryFun",
                                                        "SmartFun",
                                                        "NormalFun",
                                                        "RampantFun",
                                                        "PerfectGaming",
                                                        "SlimyGaming",
                                                        "ChivalrousGaming",
                                                        "SuddenGaming",
                                                        "CuddlyGaming",
                                                        "HugeGaming",
                                                        "WrathfulGaming",
                                                        "RaspyGaming",
                                                        "LamentableGaming",
                                                        "QuaintGaming",
                                                        "ColdGaming",
                                                        "GuiltlessGaming",
                                                        "ThickGaming",
                                                        "LivingGaming",
                                                        "NebulousGaming",
                                                        "YieldingGaming",
                                                        "PricklyGaming",
                                                        "BizarreGaming",
                                                        "DrearyGaming",
                                                        "JadedGaming",
                                                        "FatGaming",
                                                        "WaryGaming",
                                                        "FurryGaming",
                                                        "VolatileGaming",
                                                        "HolisticGaming",
                                                        "ChillyGaming",
                                                        "HighfalutinGaming",
                                                        "JuvenileGaming",
                                                        "FinickyGaming",
                                                        "NonchalantGaming",
                                                        "DampGaming",
                                                        "CumbersomeGaming",
                                                        "DaffyGaming",
                                                        "BloodyGaming",
                                                        "DisgustedGaming",
                                                        "RapidGaming",
                                                        "ShutGaming",
                                                        "UtterGaming",
                                                        "CooperativeGaming",
                                                        "FloweryGaming",
                                                        "TangyGaming",
                                                        "CurvyGaming",
                                                        "AbandonedGaming",
                                                        "WarmGaming",
                                                        "FertileGaming",
                                                        "WonderfulGaming",
                                                        "LyingGaming",
                                                        "FairGaming",
                                                        "FineGaming",
                                                        "ThirstyGaming",
                                                        "SynonymousGaming",
                                                        "LackingGaming",
                                                        "UnusedGaming",
                                                        "EducatedGaming",
                                                        "EarthyGaming",
                                                        "IllegalGaming",
                                                        "AcridGaming",
                                                        "CommonGaming",
                                                        "AddictedGaming",
                                                        "QuestionableGaming",
                                                        "LushGaming",
                                                        "TrashyGaming",
                                                        "PrettyGaming",
                                                        "FilthyGaming",
                                                        "MountainousGaming",
                                                        "ViolentGaming",
                                                        "MammothGaming",
                                                        "RottenGaming",
                                                        "FlagrantGaming",
                                                        "PremiumGaming",
                                                        "OceanicGaming",
                                                        "KindlyGaming",
                                                        "JoblessGaming",
                                                        "PunyGaming",
                                                        "UnkemptGaming",
                                                        "ExuberantGaming",
                                                        "BluePuffy",
                                                        "BlueLong",
                                                        "BlueIrritating",
                                                        "BlueGoofy",
                                                        "BlueKind",
                                                        "BlueLyrical",
                                                        "BluePainful",
                                                        "BlueChubby",
                                                        "BlueSturdy",
                                                        "BlueEight",
                                                        "BlueWilling",
                                                        "BlueExtra-large",
                                                        "BlueReal",
                                                        "BlueNifty",
                                                        "BlueLevel",
                                                        "BlueTense",
                                                        "BlueSeemly",
                                                        "BlueShaky",
                                                        "GreenFuzzy",
                                                        "GreenFestive",
                                                        "GreenLike",
                                                        "GreenSpectacular",
                                                        "GreenAbaft",
                                                        "GreenNappy",
                                                        "GreenLight",
                                                        "GreenBest",
                                                        "GreenOne",
                                                        "GreenConfused",
                                                        "GreenLimping",
                                                        "GreenDecisive",
                                                        "GreenInsidious",
                                                        "GreenTricky",
                                                        "GreenDescriptive",
                                                        "GreenQuack",
                                                        "GreenResponsible",
                                                        "GreenBawdy",
                                                        "GreenAbstracted",
                                                        "GreenNervous",
                                                        "GreenPermissible",
                                                        "GreenAbortive",
                                                        "GreenGullible",
                                                        "GreenMagenta",
                                                        "GreenHysterical",
                                                        "GreenFallacious",
                                                        "GreenTaboo",
                                                        "GreenSolid",
                                                        "GreenLively",
                                                        "GreenHideous",
                                                        "SuperMaddening",
                                                        "SuperFreezing",
                                                        "SuperObese",
                                                        "SuperAmbitious",
                                                        "SuperPolitical",
                                                        "SuperLovely",
                                                        "SuperFlippant",
                                                        "SuperPicayune",
                                                        "SuperWell-made",
                                                        "SuperBlushing",
                                                        "SuperAstonishing",
                                                        "SuperStimulating",
                                                        "SuperCynical",
                                                        "SuperSulky",
                                                        "SuperSilent",
                                                        "SuperVoiceless",
                                                        "SuperFresh",
                                                        "SuperUpset",
                                                        "SuperWell-groomed",
                                                        "SuperExcited",
                                                        "SuperMacho",
                                                        "SuperLoving",
                                                        "SuperElastic",
                                                        "SuperSpicy",
                                                        "SuperDrab",
                                                        "SuperNoxious",
                                                        "SuperFancy",
                                                        "SuperRude",
                                                        "SuperSophisticated",
                                                        "SuperPlucky",
                                                        "SuperRough",
                                                        "SuperElated",
                                                        "SuperRightful",
                                                        "SuperHumorous",
                                                        "SuperCut",
                                                        "SuperDisgusting",
                                                        "SuperShaggy",
                                                        "SuperStraight",
                                                        "SuperPink",
                                                        "SuperCurved",
                                                        "SuperLavish",
                                                        "SuperPumped",
                                                        "SuperBouncy",
                                                        "SuperSteep",
                                                        "SuperSore",
                                                        "SuperTalented",
                                                        "SuperYoung",
                                                        "SuperMoldy",
                                                        "SuperCourageous",
                                                        "SuperGuarded",
                                                        "SuperCrooked",
                                                        "SuperEfficacious",
                                                        "SuperWrong",
                                                        "SuperEasy",
                                                        "SuperUnwieldy",
                                                        "SuperNear",
                                                        "SuperUppity",
                                                        "SuperBlack",
                                                        "SuperNecessary",
                                                        "SuperPiquant",
                                                        "SuperRipe",
                                                        "SuperWandering",
                                                        "SuperStereotyped",
                                                        "SuperSoft",
                                                        "RedAbrupt",
                                                        "RedWomanly",
                                                        "RedMinor",
                                                        "RedGrateful",
                                                        "RedStale",
                                                        "RedThundering",
                                                        "RedRight",
                                                        "RedPetite",
                                                        "RedSpotty",
                                                        "RedUbiquitous",
                                                        "RedBustling",
                                                        "RedWry",
                                                        "RedSquealing",
                                                        "RedAdhesive",
                                                        "RedHissing",
                                                        "RedSloppy",
                                                        "RedHanging",
                                                        "RedFumbling",
                                                        "RedBrief",
                                                        "RedLean",
                                                        "RedGiant",
                                                        "RedCapricious",
                                                        "RedUnique",
                                                        "RedObeisant",
                                                        "RedBreakable",
                                                        "RedDark",
                                                        "RedAuspicious",
                                                        "RedOutstanding",
                                                        "RedOutrageous",
                                                        "RedNumerous",
                                                        "RedEfficient",
                                                        "RedComplete",
                                                        "RedObsolete",
                                                        "RedSoggy",
                                                        "RedHomeless",
                                                        "RedWhite",
                                                        "RedWindy",
                                                        "RedTerrible",
                                                        "RedSpurious",
                                                        "RedDusty",
                                                        "RedHurt",
                                                        "RedMere",
                                                        "RedDomineering",
                                                        "RedUnequal",
                                                        "RedObedient",
                                                        "RedUltra",
                                                        "RedGamy",
                                                        "RedLewd",
                                                        "RedUnaccountable",
                                                        "RedClumsy",
                                                        "RedStiff",
                                                        "RedSix",
                                                        "RedTasteless",
                                                        "RedBoundless",
                                                        "RedDaily",
                                                        "RedTiresome",
                                                        "RedSubstantial",
                                                        "RedWiggly",
                                                        "RedBrawny",
                                                        "RedNonstop",
                                                        "RedWet",
                                                        "RedStupid",
                                                        "RedSordid",
                                                        "RedChangeable",
                                                        "RedJagged",
                                                        "pinkMomentous",
                                                        "pinkElfin",
                                                        "pinkUneven",
                                                        "pinkSleepy",
                                                        "pinkSafe",
                                                        "pinkUnderstood",
                                                        "pinkEntertaining",
                                                        "pinkHealthy",
                                                        "pinkCoordinated",
                                                        "pinkRuthless",
                                                        "pinkFretful",
                                                        "pinkQuizzical",
                                                        "pinkOverconfident",
                                                        "pinkJuicy",
                                                        "pinkBrave",
                                                        "pinkImminent",
                                                        "pinkFrantic",
                                                        "pinkUseless",
                                                        "pinkOverrated",
                                                        "pinkYummy",
                                                        "pinkDelicious",
                                                        "pinkRabid",
                                                        "pinkPerpetual",
                                                        "pinkEnormous",
                                                        "pinkGifted",
                                                        "pinkStanding",
                                                        "pinkOutgoing",
                                                        "pinkTidy",
                                                        "pinkFuturistic",
                                                        "pinkIll-informed",
                                                        "pinkPathetic",
                                                        "pinkEmpty",
                                                        "pinkCharming",
                                                        "pinkVerdant",
                                                        "pinkFierce",
                                                        "pinkUtopian",
                                                        "pinkAutomatic",
                                                        "pinkHelpful",
                                                        "pinkFrightening",
                                                        "pinkDireful",
                                                        "pinkTrite",
                                                        "pinkExultant",
                                                        "pinkMundane",
                                                        "pinkNext",
                                                        "pinkDoubtful",
                                                        "pinkSame",
                                                        "pinkFortunate",
                                                        "pinkTesty",
                                                        "pinkDependent",
                                                        "pinkWide",
                                                        "pinkGaudy",
                                                        "pinkMilky",
                                                        "pinkDetermined",
                                                        "pinkGratis",
                                                        "pinkLame",
                                                        "pinkBroken",
                                                        "pinkCurly",
                                                        "pinkZesty",
                                                        "pinkHeady",
                                                        "pinkWell-to-do",
                                                        "pinkBad",
                                                        "pinkNauseating",
                                                        "pinkRitzy",
                                                        "GreatBored",
                                                        "GreatBent",
                                                        "GreatUnsuitable",
                                                        "GreatDecorous",
                                                        "GreatDiscreet",
                                                        "GreatRomantic",
                                                        "GreatPetite",
                                                        "GreatVersed",
                                                        "GreatEnergetic",
                                                        "GreatAbrasive",
                                                        "GreatUnhealthy",
                                                        "GreatRoasted",
                                                        "GreatVigorous",
                                                        "GreatBoiling",
                                                        "GreatColorful",
                                                        "GreatObsequious",
                                                        "GreatSpecial",
                                                        "GreatMeaty",
                                                        "GreatUnruly",
                                                        "GreatWatery",
                                                        "GreatSmart",
                                                        "GreatNormal",
                                                        "GreatRampant",
                                                        "GreatPerfect",
                                                        "GreatSlimy",
                                                        "GreatChivalrous",
                                                        "GreatSudden",
                                                        "GreatCuddly",
                                                        "GreatHuge",
                                                        "GreatWrathful",
                                                        "GreatRaspy",
                                                        "GreatLamentable",
                                                        "GreatQuaint",
                                                        "GreatCold",
                                                        "GreatGuiltless",
                                                        "GreatThick",
                                                        "GreatLiving",
                                                        "GreatNebulous",
                                                        "GreatYielding",
                                                        "GreatMysterious",
                                                        "GreatSubdued",
                                                        "GreatWiry",
                                                        "GreatBright",
                                                        "GreatKnowledgeable",
                                                        "GreatCooing",
                                                        "GreatViolet",
                                                        "GreatTough",
                                                        "GreatLucky",
                                                        "GreatDeep",
                                                        "GreatPale",
                                                        "GreatEminent",
                                                        "GreatEvasive",
                                                        "GreatSecond-hand",
                                                        "GreatSick",
                                                        "GreatExciting",
                                                        "GreatAshamed",
                                                        "GreatDysfunctional",
                                                        "GreatPlastic",
                                                        "GreatPlant",
                                                        "GreatVarious",
                                                        "GreatSassy",
                                                        "AcceptableSumo",
                                                        "CautiousSumo",
                                                        "WantingSumo",
                                                        "IndustriousSumo",
                                                        "TackySumo",
                                                        "DiligentSumo",
                                                        "SpiffySumo",
                                                        "LackadaisicalSumo",
                                                        "SnottySumo",
                                                        "MelodicSumo",
                                                        "TinySumo",
                                                        "MessySumo",
                                                        "DifferentSumo",
                                                        "ForegoingSumo",
                                                        "SpiritualSumo",
                                                        "AbjectSumo",
                                                        "DivergentSumo",
                                                        "SupremeSumo",
                                                        "ReflectiveSumo",
                                                        "InvincibleSumo",
                                                        "SkillfulSumo",
                                                        "HospitableSumo",
                                                        "DrySumo",
                                                        "FoolishSumo",
                                                        "SteadfastSumo",
                                                        "ClassySumo",
                                                        "GraySumo",
                                                        "ComfortableSumo",
                                                        "ImportedSumo",
                                                        "CreepySumo",
                                                        "BrownSumo",
                                                        "FineSumo",
                                                        "ThirstySumo",
                                                        "SynonymousSumo",
                                                        "LackingSumo",
                                                        "UnusedSumo",
                                                        "EducatedSumo",
                                                        "EarthySumo",
                                                        "IllegalSumo",
                                                        "AcridSumo",
                                                        "CommonSumo",
                                                        "AddictedSumo",
                                                        "QuestionableSumo",
                                                        "LushSumo",
                                                        "TrashySumo",
                                                        "PrettySumo",
                                                        "FilthySumo",
                                                        "MountainousSumo",
                                                        "PrivateSumo",
                                                        "CuteSumo",
                                                        "MarvelousSumo",
                                                        "SourSumo",
                                                        "UnbecomingSumo",
                                                        "ShySumo",
                                                        "LastSumo",
                                                        "GorgeousSumo",
                                                        "RebelSumo",
                                                        "HandySumo",
                                                        "AgreeableSumo",
                                                        "MagnificentSumo",
                                                        "WorkableSumo",
                                                        "GreySumo",
                                                        "DisastrousSumo",
                                                        "SkinnySumo",
                                                        "FrightenedSumo",
                                                        "MegaZesty",
                                                        "MegaHeady",
                                                        "MegaWell-to-do",
                                                        "MegaBad",
                                                        "MegaNauseating",
                                                        "MegaRitzy",
                                                        "MegaBored",
                                                        "MegaBent",
                                                        "MegaUnsuitable",
                                                        "MegaDecorous",
                                                        "MegaDiscreet",
                                                        "MegaRomantic",
                                                        "MegaPetite",
                                                        "MegaVersed",
                                                        "MegaEnergetic",
                                                        "MegaTasteless",
                                                        "MegaBoundless",
                                                        "MegaDaily",
                                                        "MegaTiresome",
                                                        "MegaSubstantial",
                                                        "MegaWiggly",
                                                        "MegaBrawny",
                                                        "MegaNonstop",
                                                        "MegaWet",
                                                        "MegaStupid",
                                                        "MegaSordid",
                                                        "MegaChangeable",
                                                        "DeadJagged",
                                                        "DeadMomentous",
                                                        "DeadElfin",
                                                        "DeadUneven",
                                                        "DeadSleepy",
                                                        "DeadSafe",
                                                        "DeadUnderstood",
                                                        "DeadEntertaining",
                                                        "DeadHealthy",
                                                        "DeadUnsightly",
                                                        "DeadMerciful",
                                                        "DeadKindhearted",
                                                        "DeadFeigned",
                                                        "DeadThreatening",
                                                        "DeadMalicious",
                                                        "DeadElegant",
                                                        "DeadDefeated",
                                                        "DeadCheap",
                                                        "DeadUnbiased",
                                                        "DeadCeaseless",
                                                        "DeadSable",
                                                        "DeadVenomous",
                                                        "DeadProductive",
                                                        "DeadHalting",
                                                        "DeadPastoral",
                                                        "DeadTranquil",
                                                        "DeadFearless",
                                                        "DeadHumdrum",
                                                        "DeadDear",
                                                        "DeadGodly",
                                                        "DeadLearned",
                                                        "DeadMellow",
                                                        "DeadDeranged",
                                                        "DeadZippy",
                                                        "DeadFive",
                                                        "DeadThin",
                                                        "DeadVague",
                                                        "DeadMoldy",
                                                        "DeadCourageous",
                                                        "DeadGuarded",
                                                        "DeadCrooked",
                                                        "DeadEfficacious",
                                                        "DeadWrong",
                                                        "DeadEasy",
                                                        "DeadUnwieldy",
                                                        "DeadNear",
                                                        "DeadUppity",
                                                        "BlackArmy",
                                                        "NecessaryArmy",
                                                        "PiquantArmy",
                                                        "RipeArmy",
                                                        "WanderingArmy",
                                                        "StereotypedArmy",
                                                        "SoftArmy",
                                                        "AbruptArmy",
                                                        "WomanlyArmy",
                                                        "MinorArmy",
                                                        "GratefulArmy",
                                                        "StaleArmy",
                                                        "ThunderingArmy",
                                                        "RightArmy",
                                                        "PetiteArmy",
                                                        "SpottyArmy",
                                                        "UbiquitousArmy",
                                                        "BustlingArmy",
                                                        "WryArmy",
                                                        "SquealingArmy",
                                                        "AdhesiveArmy",
                                                        "HissingArmy",
                                                        "SloppyArmy",
                                                        "HangingArmy",
                                                        "FumblingArmy",
                                                        "BriefArmy",
                                                        "LeanArmy",
                                                        "GiantArmy",
                                                        "CapriciousArmy",
                                                        "UniqueArmy",
                                                        "ObeisantArmy",
                                                        "VacuousArmy",
                                                        "AloofArmy",
                                                        "PreciousArmy",
                                                        "DefectiveArmy",
                                                        "VastArmy",
                                                        "AheadArmy",
                                                        "ResonantArmy",
                                                        "ThreeArmy",
                                                        "TypicalArmy",
                                                        "ConsciousArmy",
                                                        "SuccinctArmy",
                                                        "GrumpyArmy",
                                                        "WaggishArmy",
                                                        "LittleArmy",
                                                        "TellingArmy",
                                                        "ObtainableArmy",
                                                        "CoherentArmy",
                                                        "RedArmy",
                                                        "MarkedArmy",
                                                        "SteadyArmy",
                                                        "SqueamishArmy",
                                                        "OneFamous",
                                                        "OneTedious",
                                                        "OneTruthful",
                                                        "OneSincere",
                                                        "OneAbusive",
                                                        "OneMature",
                                                        "OneShort",
                                                        "OneSilent",
                                                        "OneNeedy",
                                                        "OneCaring",
                                                        "OneGraceful",
                                                        "OneUnusual",
                                                        "OneChunky",
                                                        "OneDraconian",
                                                        "OneDull",
                                                        "OneGlib",
                                                        "OneProbable",
                                                        "OneHorrible",
                                                        "OneHalf",
                                                        "OneAccessible",
                                                        "OneGlossy",
                                                        "OneNosy",
                                                        "OneWitty",
                                                        "OneOverjoyed",
                                                        "OneWicked",
                                                        "OneProud",
                                                        "OneUnadvised",
                                                        "OneTrue",
                                                        "OneOffbeat",
                                                        "OneElderly",
                                                        "OneIncandescent",
                                                        "SilentCluttered",
                                                        "SilentRural",
                                                        "SilentViolent",
                                                        "SilentMammoth",
                                                        "SilentRotten",
                                                        "SilentTenuous",
                                                        "SilentForgetful",
                                                        "SilentInternal",
                                                        "SilentFemale",
                                                        "SilentWeak",
                                                        "SilentSuperb",
                                                        "SilentDusty",
                                                        "SilentPsychotic",
                                                        "SilentMeek",
                                                        "SilentMilitary",
                                                        "SilentMacabre",
                                                        "SilentScintillating",
                                                        "SilentAdamant",
                                                        "SilentNatural",
                                                        "SilentAccidental",
                                                        "SilentBusy",
                                                        "SilentEnchanting",
                                                        "SilentRighteous",
                                                        "SilentVivacious",
                                                        "SilentInstinctive",
                                                        "SilentMajestic",
                                                        "SilentYouthful",
                                                        "SilentPrickly",
                                                        "SilentBizarre",
                                                        "SilentDreary",
                                                        "SilentJaded",
                                                        "SilentFat",
                                                        "SilentWary",
                                                        "SilentFurry",
                                                        "SilentVolatile",
                                                        "SilentHolistic",
                                                        "SilentChilly",
                                                        "SilentHighfalutin",
                                                        "SilentJuvenile",
                                                        "SilentFinicky",
                                                        "SilentNonchalant",
                                                        "SilentDamp",
                                                        "SilentCumbersome",
                                                        "SilentDaffy",
                                                        "SilentBloody",
                                                        "SilentDisgusted",
                                                        "SilentRapid",
                                                        "SilentShut",
                                                        "SilentUtter",
                                                        "SilentCooperative",
                                                        "SilentFlowery",
                                                        "SilentTangy",
                                                        "SilentCurvy",
                                                        "SilentAbandoned",
                                                        "SilentBoorish",
                                                        "SilentFlawless",
                                                        "SilentLegal",
                                                        "SilentJoyous",
                                                        "SilentCrazy",
                                                        "SickSuccessful",
                                                        "SickPermissible",
                                                        "SickAbortive",
                                                        "SickGullible",
                                                        "SickMagenta",
                                                        "SickHysterical",
                                                        "SickFallacious",
                                                        "SickTaboo",
                                                        "SickSolid",
                                                        "SickLively",
                                                        "SickHideous",
                                                        "SickMaddening",
                                                        "SickFreezing",
                                                        "SickObese",
                                                        "SickAmbitious",
                                                        "SickPolitical",
                                                        "SickLovely",
                                                        "SickFlippant",
                                                        "SickPicayune",
                                                        "SickWell-made",
                                                        "SickBlushing",
                                                        "SickAstonishing",
                                                        "SickStimulating",
                                                        "SickCynical",
                                                        "SickSulky",
                                                        "SickSilent",
                                                        "SickVoiceless",
                                                        "SickFresh",
                                                        "SickUpset",
                                                        "SickWell-groomed",
                                                        "SickExcited",
                                                        "SickMacho",
                                                        "SickLoving",
                                                        "SickElastic",
                                                        "SickSpicy",
                                                        "SickDrab",
                                                        "SickNoxious",
                                                        "SickFancy",
                                                        "SickRude",
                                                        "SickSophisticated",
                                                        "SickPlucky",
                                                        "SickRough",
                                                        "SickElated",
                                                        "SickRightful",
                                                        "SickTeeny-tiny",
                                                        "SickResolute",
                                                        "SickVengeful",
                                                        "SickSpotless",
                                                        "swagGood",
                                                        "swagCraven",
                                                        "swagEquable",
                                                        "swagBright",
                                                        "swagGreedy",
                                                        "swagKnowledgeable",
                                                        "swagCooing",
                                                        "swagViolet",
                                                        "swagTough",
                                                        "swagLucky",
                                                        "swagDeep",
                                                        "swagPale",
                                                        "swagEminent",
                                                        "swagEvasive",
                                                        "swagSecond-hand",
                                                        "swagSick",
                                                        "swagExciting",
                                                        "swagAshamed",
                                                        "swagDysfunctional",
                                                        "swagPlastic",
                                                        "swagPlant",
                                                        "swagVarious",
                                                        "swagSassy",
                                                        "swagAcceptable",
                                                        "swagCautious",
                                                        "swagWanting",
                                                        "swagIndustrious",
                                                        "swagTacky",
                                                        "swagDiligent",
                                                        "swagSpiffy",
                                                        "swagLackadaisical",
                                                        "swagSnotty",
                                                        "swagMelodic",
                                                        "swagTiny",
                                                        "swagMessy",
                                                        "swagDifferent",
                                                        "swagForegoing",
                                                        "swagSpiritual",
                                                        "swagAbject",
                                                        "swagDivergent",
                                                        "BigSupreme",
                                                        "BigReflective",
                                                        "BigInvincible",
                                                        "BigSkillful",
                                                        "BigHospitable",
                                                        "BigRoasted",
                                                        "BigVigorous",
                                                        "BigBoiling",
                                                        "BigColorful",
                                                        "BigObsequious",
                                                        "BigSpecial",
                                                        "BigMeaty",
                                                        "BigUnruly",
                                                        "BigWatery",
                                                        "BigSmart",
                                                        "BigNormal",
                                                        "BigRampant",
                                                        "BigPerfect",
                                                        "BigSlimy",
                                                        "BigChivalrous",
                                                        "BigSudden",
                                                        "BigCuddly",
                                                        "BigHuge",
                                                        "BigWrathful",
                                                        "BigRaspy",
                                                        "BigLamentable",
                                                        "BigQuaint",
                                                        "BigCold",
                                                        "BigGuiltless",
                                                        "BigThick",
                                                        "BigLiving",
                                                        "BigNebulous",
                                                        "BigYielding",
                                                        "BigMysterious",
                                                        "BigSubdued",
                                                        "BigWiry",
                                                        "BigBright",
                                                        "BigToothsome",
                                                        "BigFar-flung",
                                                        "BigAbsorbing",
                                                        "BigDisillusioned",
                                                        "BigApathetic",
                                                        "BigStingy",
                                                        "BigCertain",
                                                        "BigQuixotic",
                                                        "BigAmazing",
                                                        "BadStormy",
                                                        "BadRemarkable",
                                                        "BadSpooky",
                                                        "BadStriped",
                                                        "BadDebonair",
                                                        "BadMarried",
                                                        "BadCondemned",
                                                        "BadUsed",
                                                        "BadJagged",
                                                        "BadMomentous",
                                                        "BadElfin",
                                                        "BadUneven",
                                                        "BadSleepy",
                                                        "BadSafe",
                                                        "BadUnderstood",
                                                        "BadEntertaining",
                                                        "BadHealthy",
                                                        "BadUnsightly",
                                                        "BadMerciful",
                                                        "BadKindhearted",
                                                        "BadFeigned",
                                                        "BadThreatening",
                                                        "BadMalicious",
                                                        "BadElegant",
                                                        "BadDefeated",
                                                        "BadCheap",
                                                        "BadUnbiased",
                                                        "BadCeaseless",
                                                        "BadSable",
                                                        "BadVenomous",
                                                        "BadProductive",
                                                        "BadHalting",
                                                        "BadPastoral",
                                                        "BadTranquil",
                                                        "BadFearless",
                                                        "BadHumdrum",
                                                        "BadDear",
                                                        "BadGodly",
                                                        "BadLearned",
                                                        "BadMellow",
                                                        "BadDeranged",
                                                        "BadZippy",
                                                        "BadFive",
                                                        "BadThin",
                                                        "BadVague",
                                                        "BadMute",
                                                        "BadClever",
                                                        "BadMelted",
                                                        "BadOld-fashioned",
                                                        "BadJumbled",
                                                        "BadPlacid",
                                                        "showroom",
                                                        "duct",
                                                        "washford",
                                                        "latch",
                                                        "lardass",
                                                        "daniel",
                                                        "bisted",
                                                        "calculator",
                                                        "blackboard",
                                                        "led",
                                                        "nullify",
                                                        "scurvy",
                                                        "peace",
                                                        "cripples",
                                                        "western",
                                                        "deneb",
                                                        "marriage",
                                                        "gcse",
                                                        "eclogite",
                                                        "footer",
                                                        "jangle",
                                                        "lahore",
                                                        "decal",
                                                        "snowy",
                                                        "cali",
                                                        "wincing",
                                                        "surprised",
                                                        "movie",
                                                        "folder",
                                                        "catalog",
                                                        "bean",
                                                        "semicolon",
                                                        "skintight",
                                                        "lush",
                                                        "debt",
                                                        "trill",
                                                        "do",
                                                        "gap",
                                                        "plasma",
                                                        "drench",
                                                        "jarring",
                                                        "jackson",
                                                        "boxy",
                                                        "of",
                                                        "stolly",
                                                        "deat",
                                                        "gowan",
                                                        "peculiarly",
                                                        "habitual",
                                                        "evaluator",
                                                        "skeleton",
                                                        "borrow",
                                                        "nutcase",
                                                        "piles",
                                                        "kleenex",
                                                        "flypaper",
                                                        "kool",
                                                        "semimajor",
                                                        "spotlight",
                                                        "seducing",
                                                        "crucible",
                                                        "texas",
                                                        "doubt",
                                                        "game",
                                                        "frivolous",
                                                        "whatsapp",
                                                        "swinger",
                                                        "maxcdn",
                                                        "shining",
                                                        "broom",
                                                        "daytime",
                                                        "watendlath",
                                                        "equity",
                                                        "stagnate",
                                                        "chemical",
                                                        "poynton",
                                                        "piper",
                                                        "mortimer",
                                                        "badger",
                                                        "harry",
                                                        "nadgett",
                                                        "pecksniff",
                                                        "spenlow",
                                                        "tiffey",
                                                        "omer",
                                                        "cruncher",
                                                        "scadder",
                                                        "lady",
                                                        "wren",
                                                        "mallowford",
                                                        "jenny",
                                                        "haredale",
                                                        "kedgick",
                                                        "pancks",
                                                        "elizabeth",
                                                        "tom",
                                                        "sladdery",
                                                        "pilkins",
                                                        "weevle",
                                                        "winkle",
                                                        "kitt",
                                                        "cousin",
                                                        "plornish",
                                                        "witherden",
                                                        "anthony",
                                                        "quale",
                                                        "sprouter",
                                                        "weed",
                                                        "lively",
                                                        "wegg",
                                                        "digby",
                                                        "phenomenon",
                                                        "blandois",
                                                        "quilp",
                                                        "jackson",
                                                        "sophia",
                                                        "lorry",
                                                        "harthouse",
                                                        "hawdon",
                                                        "brittles",
                                                        "horatio",
                                                        "watt",
                                                        "spiker",
                                                        "whimple",
                                                        "bulph",
                                                        "mithers",
                                                        "magnus",
                                                        "gamp",
                                                        "tip",
                                                        "donny",
                                                        "podsnap",
                                                        "orlick",
                                                        "kate",
                                                        "durdles",
                                                        "jobling",
                                                        "handford",
                                                        "angelo",
                                                        "maylie",
                                                        "bitherstone",
                                                        "rudge",
                                                        "mike",
                                                        "pyegrave",
                                                        "chestle",
                                                        "briggs",
                                                        "betsey",
                                                        "snagsby",
                                                        "brownlow",
                                                        "cly",
                                                        "guster",
                                                        "crisparkle",
                                                        "berry",
                                                        "coavins",
                                                        "doozy",
                                                        "schnitzel",
                                                        "quaff",
                                                        "ladida",
                                                        "chinchilla",
                                                        "eructation",
                                                        "jackanapes",
                                                        "bloviate",
                                                        "hootenanny",
                                                        "bladder",
                                                        "codswallop",
                                                        "brouhaha",
                                                        "periwinkle",
                                                        "gash",
                                                        "irked",
                                                        "rigmarole",
                                                        "vomitory",
                                                        "sandals",
                                                        "turducken",
                                                        "pants",
                                                        "kazoo",
                                                        "sousaphone",
                                                        "spew",
                                                        "napkin",
                                                        "cilia",
                                                        "hullabaloo",
                                                        "squabble",
                                                        "igloo",
                                                        "snorkel",
                                                        "rubbish",
                                                        "maverick",
                                                        "centipede",
                                                        "ding",
                                                        "oblong",
                                                        "argybargy",
                                                        "bobbin",
                                                        "burgoo",
                                                        "finagle",
                                                        "anomalous",
                                                        "firkin",
                                                        "fatuous",
                                                        "moose",
                                                        "fillet",
                                                        "follicle",
                                                        "occiput",
                                                        "bulbous",
                                                        "blimp",
                                                        "inedible",
                                                        "furphy",
                                                        "mumpsimus",
                                                        "feline",
                                                        "cashew",
                                                        "effluvium",
                                                        "klutz",
                                                        "machete",
                                                        "frippery",
                                                        "sprout",
                                                        "pratfall",
                                                        "crook",
                                                        "fuddyduddy",
                                                        "bubbles",
                                                        "panjandrum",
                                                        "awkward",
                                                        "rhubarb",
                                                        "wobble",
                                                        "foibles",
                                                        "queer",
                                                        "gauze",
                                                        "wharf",
                                                        "bumblebee",
                                                        "sialoquent",
                                                        "sack",
                                                        "gristle",
                                                        "skirt",
                                                        "reservoir",
                                                        "banana",
                                                        "pup",
                                                        "dingo",
                                                        "flyingfish",
                                                        "lice",
                                                        "cockroach",
                                                        "chamois",
                                                        "crane",
                                                        "otter",
                                                        "cockatoo",
                                                        "impala",
                                                        "fish",
                                                        "dotterel",
                                                        "ibexe",
                                                        "bloodhound",
                                                        "eland",
                                                        "seal",
                                                        "cormorant",
                                                        "gull",
                                                        "wildfowl",
                                                        "gecko",
                                                        "stork",
                                                        "falcon",
                                                        "racehorse",
                                                        "widgeon",
                                                        "pigeon",
                                                        "horse",
                                                        "bullocks",
                                                        "pig",
                                                        "unicorn",
                                                        "quail",
                                                        "sheep",
                                                        "piglet",
                                                        "plover",
                                                        "hart",
                                                        "kangaroo",
                                                        "redwing",
                                                        "oxbird",
                                                        "ocelot",
                                                        "elephant",
                                                        "sparrow",
                                                        "snail",
                                                        "coati",
                                                        "alligator",
                                                        "gelding",
                                                        "teal",
                                                        "prairiedog",
                                                        "mandrill",
                                                        "hare",
                                                        "llama",
                                                        "buck",
                                                        "pintail",
                                                        "seagull",
                                                        "grouse",
                                                        "toucan",
                                                        "coot",
                                                        "moorhen",
                                                        "lapwing",
                                                        "crocodile",
                                                        "ibis",
                                                        "jellyfish",
                                                        "buffalo",
                                                        "curlew",
                                                        "seafowl",
                                                        "cur",
                                                        "bison",
                                                        "buzzard",
                                                        "polarbear",
                                                        "thrushe",
                                                        "mongoose",
                                                        "bobolink",
                                                        "hornet",
                                                        "shads",
                                                        "goose",
                                                        "goldfinch",
                                                        "opossum",
                                                        "turtle",
                                                        "tuffin",
                                                        "truddy",
                                                        "wump",
                                                        "stoe",
                                                        "doppy",
                                                        "parden",
                                                        "chate",
                                                        "twickers",
                                                        "fook",
                                                        "wizzy",
                                                        "balted",
                                                        "fattered",
                                                        "flirds",
                                                        "slildren",
                                                        "paptops",
                                                        "thrarm",
                                                        "ningers",
                                                        "seach",
                                                        "swunks",
                                                        "slun",
                                                        "bipping",
                                                        "skall",
                                                        "bemon",
                                                        "thut",
                                                        "tider",
                                                        "peets",
                                                        "konkeys",
                                                        "rottish",
                                                        "blumpet",
                                                        "twicks",
                                                        "hoat",
                                                        "rausage",
                                                        "fodern",
                                                        "spough",
                                                        "blarp",
                                                        "yio",
                                                        "splairs",
                                                        "pooth",
                                                        "hickety",
                                                        "lutty",
                                                        "lorses",
                                                        "mewish",
                                                        "sh1ttle",
                                                        "smig",
                                                        "shulb",
                                                        "gimming",
                                                        "fickerel",
                                                        "rorse",
                                                        "fale",
                                                        "sooly",
                                                        "scruckles",
                                                        "crinter",
                                                        "blandscape",
                                                        "gumps",
                                                        "snattle",
                                                        "flug",
                                                        "tighland",
                                                        "cingers",
                                                        "noddlers",
                                                        "nerson",
                                                        "skanned",
                                                        "flunny",
                                                        "biming",
                                                        "churger",
                                                        "gisky",
                                                        "mencers",
                                                        "birting",
                                                        "slage",
                                                        "toofing",
                                                        "niskey",
                                                        "bavey",
                                                        "flordon",
                                                        "nen",
                                                        "goncy",
                                                        "cheed",
                                                        "bair",
                                                        "pox",
                                                        "gannet",
                                                        "knucklehead",
                                                        "ninny",
                                                        "dingaling",
                                                        "skiver",
                                                        "cretin",
                                                        "shyster",
                                                        "arse",
                                                        "fool",
                                                        "nonce",
                                                        "pish",
                                                        "lardass",
                                                        "criminal",
                                                        "butt",
                                                        "gasbag",
                                                        "cheater",
                                                        "spoon",
                                                        "dumbo",
                                                        "pigface",
                                                        "mutant",
                                                        "windbag",
                                                        "monster",
                                                        "dipstick",
                                                        "tosser",
                                                        "witch",
                                                        "drunkard",
                                                        "dufus",
                                                        "stinker",
                                                        "dweeb",
                                                        "scab",
                                                        "flange",
                                                        "nut",
                                                        "neanderthal",
                                                        "joker",
                                                        "oinker",
                                                        "alcoholic",
                                                        "bozo",
                                                        "bint",
                                                        "codger",
                                                        "flairhead",
                                                        "chav",
                                                        "nutter",
                                                        "geezer",
                                                        "blighter",
                                                        "ignoramus",
                                                        "bonehead",
                                                        "booby",
                                                        "creep",
                                                        "boozer",
                                                        "bogeyman",
                                                        "duffer",
                                                        "hippie",
                                                        "milksop",
                                                        "sicko",
                                                        "grouch",
                                                        "poontang",
                                                        "poop",
                                                        "louse",
                                                        "minger",
                                                        "sod",
                                                        "psycho",
                                                        "sodding",
                                                        "nerfhearder",
                                                        "meathead",
                                                        "nancy",
                                                        "butthead",
                                                        "bonk",
                                                        "pitter",
                                                        "yelp",
                                                        "ouch",
                                                        "ugh",
                                                        "patter",
                                                        "shush",
                                                        "boink",
                                                        "thump",
                                                        "ribbit",
                                                        "whirr",
                                                        "woof",
                                                        "trickle",
                                                        "boom",
                                                        "fizzle",
                                                        "rustle",
                                                        "snarl",
                                                        "twang",
                                                        "plonk",
                                                        "moan",
                                                        "huh",
                                                        "moo",
                                                        "plop",
                                                        "burp",
                                                        "eek",
                                                        "drip",
                                                        "honk",
                                                        "slither",
                                                        "giggle",
                                                        "clunk",
                                                        "whizz",
                                                        "zoom",
                                                        "purr",
                                                        "splat",
                                                        "whimper",
                                                        "splatter",
                                                        "cheep",
                                                        "fizz",
                                                        "gurgle",
                                                        "squawk",
                                                        "flick",
                                                        "achoo",
                                                        "creak",
                                                        "tinkle",
                                                        "chomp",
                                                        "rip",
                                                        "murmur",
                                                        "blurt",
                                                        "waffle",
                                                        "clipclop",
                                                        "clatter",
                                                        "ping",
                                                        "smash",
                                                        "zing",
                                                        "pop",
                                                        "boing",
                                                        "beep",
                                                        "munch",
                                                        "snip",
                                                        "sizzle",
                                                        "brring",
                                                        "hoot",
                                                        "whisper",
                                                        "tweet",
                                                        "buzz",
                                                        "plunk",
                                                        "miaow",
                                                        "cuckoo",
                                                        "hiss",
                                                        "sniff",
                                                        "flutter",
                                                        "hack",
                                                        "whip",
                                                        "neigh",
                                                        "snore",
                                                        "boo",
                                                        "tasha",
                                                        "baxter",
                                                        "beau",
                                                        "scout",
                                                        "laser",
                                                        "gracie",
                                                        "dawson",
                                                        "phineas",
                                                        "winston",
                                                        "oreo",
                                                        "kenzi",
                                                        "oscar",
                                                        "zeke",
                                                        "shadow",
                                                        "millie",
                                                        "luke",
                                                        "henry",
                                                        "madison",
                                                        "benny",
                                                        "bowen",
                                                        "trooper",
                                                        "reggie",
                                                        "elliot",
                                                        "cash",
                                                        "grace",
                                                        "otis",
                                                        "cooper",
                                                        "penny",
                                                        "spark",
                                                        "jefferson",
                                                        "storm",
                                                        "hunter",
                                                        "chico",
                                                        "rudy",
                                                        "precious",
                                                        "milo",
                                                        "buddy",
                                                        "albert",
                                                        "dazzle",
                                                        "kyra",
                                                        "tyson",
                                                        "jinx",
                                                        "gator",
                                                        "teddy",
                                                        "tease",
                                                        "jasmine",
                                                        "haley",
                                                        "elvis",
                                                        "samantha",
                                                        "birdie",
                                                        "gatsby",
                                                        "picasso",
                                                        "evie",
                                                        "watson",
                                                        "honey",
                                                        "sheba",
                                                        "frisco",
                                                        "brady",
                                                        "misty",
                                                        "eleanor",
                                                        "scarlett",
                                                        "charlie",
                                                        "dixie",
                                                        "taylor",
                                                        "ritz",
                                                        "duke",
                                                        "brody",
                                                        "river",
                                                        "remington",
                                                        "beamer",
                                                        "jack",
                                                        "body",
                                                        "sassy",
                                                        "lancelot",
                                                        "flash",
                                                        "bear",
                                                        "theftsleet",
                                                        "imagelarge",
                                                        "sulkcanal",
                                                        "doseflop",
                                                        "polarsting",
                                                        "prongsame",
                                                        "folktamer",
                                                        "heatpolio",
                                                        "fiftybaker",
                                                        "racesilo",
                                                        "boxercoast",
                                                        "scoldequal",
                                                        "swelltidal",
                                                        "dozecider",
                                                        "punkaudio",
                                                        "worktint",
                                                        "coneblot",
                                                        "clasprope",
                                                        "manorgig",
                                                        "pettybony",
                                                        "sneakyard",
                                                        "cladtwirl",
                                                        "debttutor",
                                                        "dinerrival",
                                                        "rivercozy",
                                                        "yoyogreen",
                                                        "saveddense",
                                                        "earthlake",
                                                        "wiredfeed",
                                                        "shapearise",
                                                        "muserake",
                                                        "glideskip",
                                                        "traitlunch",
                                                        "cachefrill",
                                                        "voiceuncut",
                                                        "lilyquill",
                                                        "lurchwatch",
                                                        "lunchcedar",
                                                        "granteasel",
                                                        "uponaffix",
                                                        "swingtiny",
                                                        "ritzyshelf",
                                                        "angleajar",
                                                        "outerglad",
                                                        "bootsgiver",
                                                        "scoopsift",
                                                        "yampanda",
                                                        "poserflag",
                                                        "trackpupil",
                                                        "blinkdusk",
                                                        "blankcarry",
                                                        "atlasdill",
                                                        "vetotheme",
                                                        "broilblend",
                                                        "shadetutu",
                                                        "gearyummy",
                                                        "hurryswell",
                                                        "stoveslot",
                                                        "baggydrift",
                                                        "spraybrim",
                                                        "tweetflame",
                                                        "grillchump",
                                                        "sportview",
                                                        "haltspout",
                                                        "lancedecay",
                                                        "priorclear",
                                                        "nachohut",
                                                        "elmhers",
                                                        "crookcot",
                                                        "rigidclaw",
                                                        "tweakitem",
                                                        "uniondraw",
                                                        "capetiger",
                                                        "bakerhump",
                                                        "decaycramp",
                                                        "stemtrain",
                                                        "emitopera",
                                                        "decafcrank",
                                                        "dudechop",
                                                        "stoodrope",
                                                        "shinyreply",
                                                        "wreckmoist",
                                                        "denimaffix",
                                                        "cadetsnout",
                                                        "ebaychair",
                                                        "ferryyard",
                                                        "classshout",
                                                        "glovetilt",
                                                        "treemost",
                                                        "halotutor",
                                                        "shrugperch",
                                                        "botchwafer",
                                                        "taunttray",
                                                        "manorquiet",
                                                        "boneypace",
                                                        "sedanrogue",
                                                        "sulkrage",
                                                        "puppyland",
                                                        "sharpdeaf",
                                                        "jiffynag",
                                                        "buggyveto",
                                                        "fablehate",
                                                        "wheatwake",
                                                        "gearlilac",
                                                        "slamtilt",
                                                        "stopstood",
                                                        "blushmorse",
                                                        "tribewager",
                                                        "ridepaper",
                                                        "alivecable",
                                                        "elbowacorn",
                                                        "sameaging",
                                                        "ravenmango",
                                                        "clawduke",
                                                        "sagespray",
                                                        "dotshaft",
                                                        "dwelldesk",
                                                        "onionocean",
                                                        "rantimage",
                                                        "cardmumbo",
                                                        "icynail",
                                                        "genreunit",
                                                        "jazzdish",
                                                        "atomwasp",
                                                        "poserheap",
                                                        "moldaloft",
                                                        "wratherupt",
                                                        "corklemon",
                                                        "pushstage",
                                                        "clothcedar",
                                                        "sliceblend",
                                                        "pettycarol",
                                                        "errorskier",
                                                        "dandywrath",
                                                        "pugspend",
                                                        "graspamend",
                                                        "lemonrake",
                                                        "mousemath",
                                                        "fiberslurp",
                                                        "humandill",
                                                        "rerunangle",
                                                        "codfend",
                                                        "lurchspoof",
                                                        "stoodblot",
                                                        "aimlife",
                                                        "ponywound",
                                                        "flosstaste",
                                                        "staysaroma",
                                                        "junkyrobin",
                                                        "framesurf",
                                                        "dukepound",
                                                        "propsslain",
                                                        "chunkstop",
                                                        "darnsnort",
                                                        "vetochomp",
                                                        "shackdish",
                                                        "chesttasty",
                                                        "drankleft",
                                                        "raidflaky",
                                                        "tankelude",
                                                        "foundshiny",
                                                        "wreckbaker",
                                                        "largearmy",
                                                        "wageswise",
                                                        "thighdiary",
                                                        "robeveto",
                                                        "rhymeslum",
                                                        "halfharm",
                                                        "aloneedge",
                                                        "savedninth",
                                                        "muskytruce",
                                                        "angelword",
                                                        "gummyladle",
                                                        "elderaloe",
                                                        "elbowbuggy",
                                                        "puppytaco",
                                                        "griddrum",
                                                        "cloudtank",
                                                        "cinchglad",
                                                        "ejectlip",
                                                        "crispbroil",
                                                        "musicgrief",
                                                        "dineruncut",
                                                        "sweptcoat",
                                                        "rigidmount",
                                                        "rantslimy",
                                                        "mashflag",
                                                        "speakopera",
                                                        "causedoing",
                                                        "hularelic",
                                                        "elfquilt",
                                                        "dashlens",
                                                        "flapdoze",
                                                        "awokegala",
                                                        "permgrub",
                                                        "stankglove",
                                                        "craveold",
                                                        "sheepalive",
                                                        "dizzyspool",
                                                        "arisedose",
                                                        "staffclaim",
                                                        "purseshare",
                                                        "sleetduo",
                                                        "drifthush",
                                                        "stickdwarf",
                                                        "posertrek",
                                                        "hushxerox",
                                                        "drumangle",
                                                        "guidegeek",
                                                        "gutshaft",
                                                        "coltgear",
                                                        "talonstraw",
                                                        "discograss",
                                                        "chowzippy",
                                                        "ragescarf",
                                                        "pagerplug",
                                                        "danceeject",
                                                        "quackroman",
                                                        "sixthpupil",
                                                        "repelfinch",
                                                        "wordditzy",
                                                        "unifycrate",
                                                        "probecone",
                                                        "scareboxer",
                                                        "shademap",
                                                        "slushdose",
                                                        "cursedrill",
                                                        "dockdowry",
                                                        "viewarray",
                                                        "blobgrunt",
                                                        "spoutswarm",
                                                        "audioslash",
                                                        "fivedebit",
                                                        "tacoblush",
                                                        "muletummy",
                                                        "yamclass",
                                                        "ritzycache",
                                                        "slobjab",
                                                        "usedafar",
                                                        "poethelp",
                                                        "yelphasty",
                                                        "parkpaper",
                                                        "shipprint",
                                                        "lilysugar",
                                                        "slipprude",
                                                        "voiddash",
                                                        "cheekempty",
                                                        "dadquota",
                                                        "zerocape",
                                                        "shovemany"};

        /// <summary>
        /// Only RandomizePOV assigns this. When the flow does not randomize the view, it keeps the
        /// field's default value for the whole game.
        /// </summary>
        Quaternion pov;

        /// <summary>
        /// Created in Start from a Resources prefab under GameModes and parented to this object.
        /// All spawn rules and counts are read from it.
        /// </summary>
        GameFlowController flow;

        /// <summary>
        /// Set by StartGame when the flow raises its start event.
        /// </summary>
        bool gameStarted = false;
        /// <summary>
        /// Set by EndGame when the flow raises its end event.
        /// </summary>
        bool gameEnded = false;

        int botDifficultyAvg = 0;
        /// <summary>
        /// Sum of bot weights chosen in Start: Easy adds 1, Normal 2 and Hard 3. Four bots that
        /// come out Hard, Hard, Easy, Normal give 3 + 3 + 1 + 2 = 9.
        /// </summary>
        float totalBotDifficulty = 0;
        bool isPlayerWin = false;
        float winRate = 0;

        /// <summary>
        /// Per-level speed multipliers parsed from RemoteVars. They are flattened to the first
        /// value when the flow keeps speed constant, and copied into every spawned Player's
        /// levelUpData.
        /// </summary>
        float[] playerLevelSpeed;

        float playerBaseSpeed;
        float followerBaseSpeed;

        bool shouldShowChest = false;

        /// <summary>
        /// Clears the OnInitialized subscribers when this controller is destroyed, so objects from
        /// a finished game do not stay referenced through the event.
        /// </summary>
        protected override void OnDestroy()
        {
            // The SceneSingleton teardown runs before this class's own clean-up.
            base.OnDestroy();

            // OnInitialized is a public field and can be reassigned, so it is checked before use.
            if (OnInitialized != null)
            {
                OnInitialized.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Runs as a coroutine, so its only pause is the wait for the level scene, and the rest of
        /// set-up finishes in the frame that wait ends. The order matters. The flow must exist
        /// before speeds, POV and spawns read it. The POV must be set before any mesh is turned.
        /// Players must exist before followers attach to them, and OnInitialized fires last.
        /// </summary>
        IEnumerator Start()
        {
            // Logs a new-game event as the first step, before any loading or spawning.
            Tracker.Instance.Log("player.newGame", Tracker.PayloadBasic());
            // Music is stopped, OriginalBackgroundMusic(false) is called, and music is played
            // again, so playback restarts with that call's setting in effect.
            MainController.Instance.StopBackgroundMusic();
            MainController.Instance.OriginalBackgroundMusic(false);
            MainController.Instance.PlayBackgroundMusic();

            // Both collections must exist before any AddToInstantiatedList call. Chests, players
            // and followers are added later in Start, and the flow can add objects through its
            // event once the listener is attached.
            allInstantiatedGameObject = new List<GameObject>();
            allInstantiatedGameObjectDict = new Dictionary<GameObject, bool>();

            // Name of the level scene saved for the user, loaded additively below.
            gameMap = SecurePrefs.GetString("user_map_scene_name");
            // CanStreamedLevelBeLoaded returns false for a name Unity cannot load, such as one
            // missing from the build. Such a value falls back to Level1, and the fallback is saved
            // so the next game starts from it directly.
            if (!Application.CanStreamedLevelBeLoaded(gameMap))
            {
                gameMap = "Level1";
                SecurePrefs.SetString("user_map_scene_name", "Level1");
            }

            // Loaded additively, so this controller's scene stays alongside the level. Unity
            // finishes the load on a later frame, which is why the loop below waits.
            SceneManager.LoadScene(gameMap, LoadSceneMode.Additive);

            // Waits frame by frame until the level scene's LevelController has set its Instance. A
            // loaded scene without a LevelController would keep Start waiting here forever, so
            // every map scene needs one.
            while (LevelController.Instance == null)
            {
                // Resumes on the next frame and checks again.
                yield return null;
            }

            // Read only after the level exists. Any stored int is accepted by the cast, and values
            // that are neither Solo nor Stay take the classic flow below.
            gameMode = (GameMode)SecurePrefs.GetInt("user_game_mode");

            string flowPath = "GameModes/classic";
            // Both the initial value and the default branch name the classic flow, so Classic,
            // NULL and any unknown number all load GameModes/classic.
            switch (gameMode)
            {
                // Solo and Stay each have a separate flow prefab.
                case GameMode.Solo:
                    flowPath = "GameModes/solo";
                    break;
                case GameMode.Stay:
                    flowPath = "GameModes/stay";
                    break;
                default:
                    flowPath = "GameModes/classic";
                    break;
            }

            // Resources.Load returns null when no prefab exists at the path, and instantiating
            // null fails. So each path this switch can produce must have a prefab in a Resources
            // folder.
            GameObject flowGO = GameObject.Instantiate(Resources.Load<GameObject>(flowPath));
            // Parenting ties the flow object to this controller's object, so destroying this
            // object also destroys the flow.
            flowGO.transform.SetParent(transform);

            // The flow prefab must carry a GameFlowController. Every later step reads player
            // count, follower count and spawn rules from it.
            flow = flowGO.GetComponent<GameFlowController>();
            // Runs before the listeners below are attached, so only events the flow raises after
            // this call reach AddToInstantiatedList, StartGame and EndGame.
            flow.InitializeGame();

            // Objects the flow spawns itself go into the same tracking list as the ones spawned
            // here. The dictionary check in AddToInstantiatedList drops repeats.
            flow.OnInstantiatedGameObjectEvent.AddListener(AddToInstantiatedList);

            // StartGame and EndGame run only through these flow events; nothing in this class
            // calls them directly.
            flow.OnGameStartedEvent.AddListener(StartGame);
            flow.OnGameEndedEvent.AddListener(EndGame);

            // Base player speed. The per-level multipliers come from the level entry read next and
            // are stored separately in playerLevelSpeed.
            playerBaseSpeed = RemoteVars.Get<float>("player_speed", "base");
            // float.Parse below throws on a missing or malformed value. For example, a trailing
            // comma produces an empty piece, which cannot be parsed, so the remote string must be
            // a clean list of numbers.
            var levelSpeedString = RemoteVars.Get<string>("player_speed", "level");
            // The remote value is a comma-separated list with one multiplier per level, for
            // example "1,1.1,1.2", read with the invariant culture whatever the device's locale.
            // SpawnPlayer indexes it for every entry of levelUpData, so it needs at least that
            // many values.
            playerLevelSpeed = levelSpeedString.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

            // A flow with constant speed copies the first multiplier into every level, so
            // levelling up never changes speed. For example, 1,1.1,1.2 becomes 1,1,1.
            if (flow.IsSpeedConstant())
            {
                // The initial 1 is replaced at i = 0 before it is ever written. Split always
                // returns at least one piece, so index 0 exists.
                float cachePlayerSpeed = 1f;
                for (int i = 0; i < playerLevelSpeed.Length; i++)
                {
                    if (i == 0)
                    {
                        cachePlayerSpeed = playerLevelSpeed[i];
                    }

                    // Every slot is written, including index 0 with its own value, and the array
                    // length stays the same, so SpawnPlayer can still read one entry per level.
                    playerLevelSpeed[i] = cachePlayerSpeed;
                }
            }

            // SpawnFollowers uses this value when it pushes starting followers toward their
            // leader.
            followerBaseSpeed = RemoteVars.Get<float>("follower_speed", "base");

            // The argument sets capacity only. The list starts empty, and Start adds the human
            // first and then each bot.
            allPlayers = new List<Player>(flow.TotalPlayers());

            // RandomizePOV must run before any player or follower spawns, because SpawnPlayer,
            // InitializePlayer and SpawnFollowers all read pov.
            if (flow.IsRandomizePOV())
            {
                // Sets pov to one of four quarter turns about the vertical axis.
                RandomizePOV();
                // Directional Light is changed according to POV rotation.
                directionalLight.rotation = Quaternion.Euler(directionalLight.rotation.eulerAngles.x, directionalLight.rotation.eulerAngles.y + pov.eulerAngles.y, directionalLight.rotation.eulerAngles.z);
            }

            // The spawner lists are copied only after this call, so the copies reflect whatever
            // state InitializeLevel leaves them in for this follower count.
            LevelController.Instance.InitializeLevel(flow.TotalFollowers());

            // Copied so that the RemoveAt calls below use up spawn points without changing the
            // LevelController's own lists.
            List<LevelController.PlayerSpawnerPosition> positionsCache = new List<LevelController.PlayerSpawnerPosition>(LevelController.Instance.playersSpawnerPosition);
            // Copy passed to SpawnFollowers, which updates follower counts in it and removes areas
            // that are full.
            List<LevelController.FollowersSpawnerPosition> followersSpawnerPosition = new List<LevelController.FollowersSpawnerPosition>(LevelController.Instance.followersSpawnerPosition);
            // Copy used up by the chest loop, one entry per chest.
            List<LevelController.ChestSpawnerPosition> chestsSpawnerPosition = new List<LevelController.ChestSpawnerPosition>(LevelController.Instance.chestsSpawnerPosition);

            // Initialize all chests
            allChests = new List<GameObject>();
            // Places at most five chests. Fewer appear when the level defines fewer chest
            // spawners, because each spawner is removed after one use.
            for (int i = 0; i < 5; i++)
            {
                // When no spawners are left, the loop stops. If there were none at all, no chest
                // spawns and allChests stays empty.
                if (chestsSpawnerPosition.Count == 0)
                {
                    break;
                }

                // The integer Range excludes its maximum, so the index is always valid for the
                // current count.
                int randomPos = UnityEngine.Random.Range(0, chestsSpawnerPosition.Count);

                // Each clone must carry a ChestComponent, because its event is read a few lines
                // below.
                GameObject chestGO = GameObject.Instantiate(chestPrefab);
                // Picks a random point in a disc the size of the spawner's radius:
                // insideUnitCircle has length at most 1 and is scaled by radius. With radius 2, a
                // sample of (0.5, -0.3) gives an offset of (1, -0.6).
                Vector2 chestInsideUnitCircle = UnityEngine.Random.insideUnitCircle * chestsSpawnerPosition[randomPos].radius;
                // The disc's second coordinate becomes the world z offset, and y is raised 0.035
                // above the spawner centre. With centre (4, 0, 4) and the offset above, the chest
                // lands at (5, 0.035, 3.4).
                chestGO.transform.position = chestsSpawnerPosition[randomPos].center + new Vector3(chestInsideUnitCircle.x, 0.035f, chestInsideUnitCircle.y);
                // Rotation is reset to identity, so every chest faces the same way whatever the
                // view.
                chestGO.transform.rotation = Quaternion.identity;
                // Sets an absolute scale of 2 on each axis, replacing whatever localScale the
                // prefab was saved with.
                chestGO.transform.localScale = Vector3.one * 2f;
                // Activated explicitly, so the prefab itself may be stored inactive.
                chestGO.SetActive(true);

                // Tracked so the chests are part of the object list handed to the flow at EndGame.
                AddToInstantiatedList(chestGO);

                // Removing the spawner that was used keeps two chests from sharing one.
                chestsSpawnerPosition.RemoveAt(randomPos);
                // Every chest's event goes to the same handler, and that handler hides all chests,
                // not only the one that was touched.
                chestGO.GetComponent<ChestComponent>().OnCollideWithPlayerEvent.AddListener(OnPlayerCollideWithChest);

                // Kept so OnPlayerCollideWithChest can reach every chest.
                allChests.Add(chestGO);
            }

            // Calculate player positions
            List<Vector3> trueSpawnPos = new List<Vector3>(flow.TotalPlayers());

            // Three placement strategies are checked in this order: a separate spawner per player,
            // a ring around one spawner, or random spawners without a height override. Each fills
            // trueSpawnPos with one point per player, taken in order, human first.
            if (flow.SpawnSeparately())
            {
                // Only the centres are needed. This list is used up so that no two players share a
                // spawner.
                List<Vector3> playerRespawnPos = new List<Vector3>();
                for (int i = 0; i < positionsCache.Count; i++)
                {
                    playerRespawnPos.Add(positionsCache[i].center);
                }

                // Needs at least TotalPlayers spawner entries. Once the list is empty, Range(0, 0)
                // returns 0 and reading that index throws.
                for (int i = 0; i < flow.TotalPlayers(); i++)
                {
                    // Draws from whatever remains, so each player gets a different centre.
                    int randomIndex = UnityEngine.Random.Range(0, playerRespawnPos.Count);
                    Vector3 trueRespawnPos = playerRespawnPos[randomIndex];
                    // Keeps the centre's x and z and sets y to -0.035.
                    trueRespawnPos = new Vector3(trueRespawnPos.x, -0.035f, trueRespawnPos.z);
                    trueSpawnPos.Add(trueRespawnPos);
                    // Removing the entry draws without replacement.
                    playerRespawnPos.RemoveAt(randomIndex);
                }
            }
            else if (flow.SpawnInCircle())
            {
                // All players share one randomly chosen spawner and are spread evenly on its rim.
                int randomIndex = UnityEngine.Random.Range(0, positionsCache.Count);
                LevelController.PlayerSpawnerPosition baseCircle = positionsCache[randomIndex];

                // The ring's radius equals the spawner's radius.
                float distance = baseCircle.radius;
                // Angle 0 is the first player's slot, which the human takes.
                float angle = 0f;
                // Spaces players evenly around the full circle. Four players give a step of 2 pi /
                // 4, a quarter turn.
                float angleStep = Mathf.PI * 2f / flow.TotalPlayers();

                // Produces exactly TotalPlayers points without removing anything, so one spawner
                // entry is enough here.
                for (int i = 0; i < flow.TotalPlayers(); i++)
                {
                    // x uses sin and z uses cos, so angle 0 is the +z side. With centre (10, 0,
                    // 5), radius 3 and four players, the points are (10, 8), (13, 5), (10, 2) and
                    // (7, 5) in x and z, all at y -0.035.
                    Vector3 circlePos = new Vector3(
                        positionsCache[randomIndex].center.x + Mathf.Sin(angle) * distance,
                        -0.035f,
                        positionsCache[randomIndex].center.z + Mathf.Cos(angle) * distance);

                    trueSpawnPos.Add(circlePos);

                    // Steps on to the next evenly spaced slot.
                    angle += angleStep;
                }
            }
            else
            {
                // Default branch: random distinct spawner centres, with each centre's own y kept.
                for (int i = 0; i < flow.TotalPlayers(); i++)
                {
                    // Same precondition as the separate-spawner branch: at least one spawner entry
                    // per player.
                    int randomIndex = UnityEngine.Random.Range(0, positionsCache.Count);
                    trueSpawnPos.Add(positionsCache[randomIndex].center);
                    // Removing the entry keeps players on distinct spawners.
                    positionsCache.RemoveAt(randomIndex);
                }
            }

            // Player Spawn ///////////////////////////////

            CurrentPlayerSkinId = SecurePrefs.GetString("user_equipped_cosmetic");
            // The same key is read again below for the circle's opacity colour.
            CurrentPlayerColorId = SecurePrefs.GetString("user_equipped_circle");
            // The human's body id. Hair and clothes ids are derived from it by text replacement.
            string bodyId = CurrentPlayerSkinId;
            // Face id equipped by the user, applied through PlayerFaceUpdater in SpawnPlayer.
            string faceId = SecurePrefs.GetString("user_equipped_face");
            // Replace swaps every occurrence of cosmetic. An id such as cosmetic_5 would give
            // hair_5 here and clothes_5 on the next line, and SpawnPlayer looks these names up
            // under Hairs/Player and Clothes/Player.
            string hairId = bodyId.Replace("cosmetic", "hair");
            string clothesId = bodyId.Replace("cosmetic", "clothes");

            // Uses body mesh 1, body colour 0, and hair colour -1 so the hair keeps its prefab
            // UVs. SpawnPlayer returns null if the player or mesh prefab failed to load, and the
            // next line would then throw.
            player = SpawnPlayer(false, "1", 0, hairId, -1, clothesId, faceId);
            // Only x and z are taken from the spawn point. The height comes from the spawned
            // object itself.
            player.transform.position = new Vector3(trueSpawnPos[0].x, player.transform.position.y, trueSpawnPos[0].z);
            // Removing index 0 moves the next point to the front for the first bot.
            trueSpawnPos.RemoveAt(0);

            // For the human, camera and touch input are pointed at this player with the current
            // POV.
            InitializePlayer(player, false);

            // Left disabled during set-up; nothing in this class turns its functionality back on.
            player.DisableAllFunctionality();

            string playerName = SecurePrefs.GetString("player_name");
            // A null or empty saved name is shown as Player.
            if (string.IsNullOrEmpty(playerName))
            {
                playerName = "Player";
            }
            // The chosen name is applied to the human.
            player.SetPlayerName(playerName);

            // Both colours come from the equipped circle id.
            var circleColor = Cosmetics.GetCircleColor(CurrentPlayerColorId);
            var opacityCircleColor = Cosmetics.GetCircleOpacityColor(SecurePrefs.GetString("user_equipped_circle"));
            // The human gets the full player count as the last argument. Bots get a count one
            // lower per bot, computed in the loop below.
            player.SetSpriteRadius(circleColor, opacityCircleColor, flow.TotalPlayers());
            // The human's rank colour is white, while each bot uses its circle colour.
            player.SetRankColor(Color.white);

            // Added first, so allPlayers[0] is always the human. That makes the human the owner of
            // follower 0 when players start with a follower.
            allPlayers.Add(player);
            // Assigns the same object player already holds.
            this.player = player;

            // Bots exist only when the flow has more than one player. A single-player flow skips
            // difficulty tuning and bot spawning entirely.
            if (flow.TotalPlayers() > 1)
            {
                // Share of non-hard bots that become Easy. Range(1, 101) yields 1 to 100, and
                // draws 1 to 70 mean Easy, so 70 percent.
                int easyBotPercentage = 70;
                // Streak counters stored in SecurePrefs. Here they are only reset to 0, and only
                // when they trigger a change to the hard bot count.
                int winStreak = SecurePrefs.GetInt("win_streak");
                int loseStreak = SecurePrefs.GetInt("lose_streak");

                // Number of hard bots, carried between games in SecurePrefs.
                int hardBotCount = SecurePrefs.GetInt("hard_bot_count");

                // A long enough win streak adds one hard bot, capped at Global.MaxHardBot, and
                // restarts the streak. With a count of 1 and a cap of 3 the count becomes 2, while
                // a count of 3 stays 3.
                if (winStreak >= Global.UpdateDifficultyWinStreak)
                {
                    hardBotCount = Mathf.Min(hardBotCount + 1, Global.MaxHardBot);
                    SecurePrefs.SetInt("win_streak", 0);
                }

                // Checked after the win rule, so when both streaks qualify the count rises and
                // then falls. With MaxHardBot 3 and a count of 3, the win rule keeps 3 and the
                // lose rule then gives 2.
                if (loseStreak >= Global.UpdateDifficultyLoseStreak)
                {
                    // Never drops below Global.MinHardBot.
                    hardBotCount = Mathf.Max(hardBotCount - 1, Global.MinHardBot);
                    SecurePrefs.SetInt("lose_streak", 0);
                }

                // Saved before bots are made. The local copy is then decremented per bot, which
                // does not change this saved value.
                SecurePrefs.SetInt("hard_bot_count", hardBotCount);

                // Persists the changed prefs before bots are created.
                Albeza.AlbezaController.Instance.SaveProgress();

                // Bots draw body and face with replacement, so several bots can wear the same
                // outfit or face.
                List<CosmeticsItem> allCosmetics = Cosmetics.GetAllCosmetics();
                List<FaceItems> allFaces = Cosmetics.GetAllFaces();
                // Circles are drawn without replacement, so each bot gets a different colour.
                List<CircleItems> allCircles = Cosmetics.GetAllCircles();

                // Removes the human's equipped circle so no bot shares the human's colour.
                for (int i = 0; i < allCircles.Count; i++)
                {
                    // The key is read again on every pass; matching is by id equality.
                    if (allCircles[i].id == SecurePrefs.GetString("user_equipped_circle"))
                    {
                        allCircles.RemoveAt(i);
                    }
                }

                // Spawns one bot per extra player. Spawn points, names and circles are each used
                // up once per bot.
                for (int i = 0; i < flow.TotalPlayers() - 1; i++)
                {
                    // Needs a non-empty cosmetics list, since the drawn index is read straight
                    // away.
                    int randomCosmetic = UnityEngine.Random.Range(0, allCosmetics.Count);
                    bodyId = allCosmetics[randomCosmetic].id;
                    // Same text replacement as for the human, applied to the bot's body id.
                    hairId = bodyId.Replace("cosmetic", "hair");
                    clothesId = bodyId.Replace("cosmetic", "clothes");

                    // Reuses randomCosmetic as the index into the face list.
                    randomCosmetic = UnityEngine.Random.Range(0, allFaces.Count);
                    faceId = allFaces[randomCosmetic].id;

                    // Bots share the human's body mesh and hair colour. Only hair, clothes and
                    // face vary between them.
                    Player newPlayer = SpawnPlayer(true, "1", 0, hairId, -1, clothesId, faceId);
                    // Takes the next unused spawn point and keeps the object's own height.
                    newPlayer.transform.position = new Vector3(trueSpawnPos[0].x, newPlayer.transform.position.y, trueSpawnPos[0].z);
                    trueSpawnPos.RemoveAt(0);

                    // Null is only a starting value; the branches below always pick Hard, Easy or
                    // Normal.
                    Difficulty botDifficulty = Difficulty.Null;

                    // The first hardBotCount bots are Hard because the count drops by one per bot.
                    // With 2 hard bots and 4 bots, the order is Hard, Hard, then Easy or Normal
                    // for the last two.
                    if (hardBotCount > 0)
                    {
                        botDifficulty = Difficulty.Hard;
                    }
                    else
                    {
                        // Easy for draws 1 to 70, Normal for 71 to 100.
                        botDifficulty = UnityEngine.Random.Range(1, 101) <= easyBotPercentage ? Difficulty.Easy : Difficulty.Normal;
                    }

                    // Adds weight 1, 2 or 3 to the running sum in totalBotDifficulty.
                    if (botDifficulty == Difficulty.Easy)
                    {
                        totalBotDifficulty++;
                    }
                    else if (botDifficulty == Difficulty.Normal)
                    {
                        totalBotDifficulty += 2f;
                    }
                    else if (botDifficulty == Difficulty.Hard)
                    {
                        totalBotDifficulty += 3f;
                    }

                    // Adds an NPC component with the chosen difficulty and registers it with
                    // NPCManager.
                    InitializePlayer(newPlayer, true, botDifficulty);
                    // Decremented for every bot, so it goes below zero once the hard bots are used
                    // up. A negative value still fails the greater-than-zero test.
                    hardBotCount--;

                    // Left disabled during set-up, like the human.
                    newPlayer.DisableAllFunctionality();
                    // The name is picked and then removed so its slot is not used twice in this
                    // game.
                    int randomBotName = UnityEngine.Random.Range(0, allBotNames.Count);
                    newPlayer.SetPlayerName(allBotNames[randomBotName]);
                    allBotNames.RemoveAt(randomBotName);

                    // Needs at least one circle left per bot after the human's has been removed.
                    int randomColorIdx = UnityEngine.Random.Range(0, allCircles.Count);
                    circleColor = Cosmetics.GetCircleColor(allCircles[randomColorIdx].id);
                    opacityCircleColor = Cosmetics.GetCircleOpacityColor(allCircles[randomColorIdx].id);

                    // The last argument counts down. With 5 players, bots get 4, 3, 2 and 1, while
                    // the human got 5.
                    newPlayer.SetSpriteRadius(circleColor, opacityCircleColor, flow.TotalPlayers() - (i + 1));
                    // A bot's rank colour matches its circle; the human's is white.
                    newPlayer.SetRankColor(circleColor);

                    // Added after the human, in spawn order.
                    allPlayers.Add(newPlayer);

                    // Removed after use so the next bot draws a different colour.
                    allCircles.RemoveAt(randomColorIdx);
                }
            }

            // Called only after every player exists, so the flow receives the complete list with
            // the human first.
            flow.InitializeAfterPlayerSpawned(this.player, allPlayers);

            // FOLLOWER Spawn ////////////////////////////////

            faceId = "face_default";

            // Followers use body 1, hair 1 and clothes 1 with hair colour 0 and the default face.
            // The flow decides whether the first ones start attached to players.
            SpawnFollowers(followersSpawnerPosition, flow.StartsWithFollower(), flow.TotalFollowers(), "1", 0, "1", 0, "1", faceId);

            // Hides the loading fade with an empty completion callback.
            FadeController.Hide(() => { });

            // Saves progress again once set-up is complete.
            Albeza.AlbezaController.Instance.SaveProgress();

            // Subscribers run only after followers exist, so AllPlayers and AllFollowers are both
            // filled when they run.
            if (OnInitialized != null)
            {
                OnInitialized.Invoke();
            }
        }

        /// <summary>
        /// Chooses one of four views, each a quarter turn about the vertical axis.
        /// </summary>
        void RandomizePOV()
        {
            // The integer Range(1, 5) yields 1 to 4, each with a one-in-four chance.
            int rand = UnityEngine.Random.Range(1, 5);

            if (rand == 1)
            {
                // A draw of 1 keeps the unrotated view.
                pov = Quaternion.Euler(0, 0, 0);
            }
            else if (rand == 2)
            {
                pov = Quaternion.Euler(0, 90, 0);
            }
            else if (rand == 3)
            {
                pov = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                // Covers a draw of 4, the only value left.
                pov = Quaternion.Euler(0, 270, 0);
            }
        }

        /// <summary>
        /// Builds one player: a clone of the Player prefab plus separate mesh, hair and clothes
        /// objects handed to it, with the per-level speed multipliers copied in. Returns null when
        /// the player or mesh prefab cannot be loaded. The pov and playerLevelSpeed fields must
        /// already be set before it is called.
        /// </summary>
        Player SpawnPlayer(bool isBot, string bodyMeshId, int bodyColorIndex, string hairMeshId, int hairColorIndex, string clotheMeshId, string faceId)
        {
            // Cached after the first successful load.
            if (playerPrefab == null)
            {
                playerPrefab = Resources.Load<GameObject>("Players/player");
            }

            if (playerMeshPrefab == null)
            {
                // Loaded once, from the first call's bodyMeshId. Later calls reuse that mesh
                // whatever id they pass.
                playerMeshPrefab = Resources.Load<GameObject>("PlayersMesh/player_" + bodyMeshId);
            }

            // Hair and clothes are loaded on every call because they differ per player. A missing
            // asset gives null, and that part is skipped below.
            GameObject hairPrefab = Resources.Load<GameObject>("Hairs/Player/" + hairMeshId);
            GameObject clothePrefab = Resources.Load<GameObject>("Clothes/Player/" + clotheMeshId);

            // Both base prefabs must load; otherwise nothing is instantiated and null is returned.
            if (playerPrefab != null && playerMeshPrefab != null)
            {
                // The player prefab must carry a Player component.
                Player player = GameObject.Instantiate(playerPrefab).GetComponent<Player>();

                // Level i gets multiplier i, so playerLevelSpeed must be at least as long as
                // levelUpData. With multipliers 1,1.1,1.2 and three levels, level 2 gets 1.2.
                for (int i = 0; i < player.levelUpData.Length; i++)
                {
                    player.levelUpData[i].percentageFromBaseSpeed = playerLevelSpeed[i];
                }

                // Created without a parent. SetPlayerMesh receives it along with hair and clothes.
                GameObject playerMesh = GameObject.Instantiate(playerMeshPrefab);

                // The face component is optional. Without it, the face stays as the mesh prefab
                // has it.
                var faceUpdater = playerMesh.GetComponent<PlayerFaceUpdater>();
                if (faceUpdater != null)
                {
                    faceUpdater.UpdateFace(faceId);
                }

                // The mesh prefab must have a child named skin_1 with a MeshFilter. If Find
                // returns null, this line throws.
                MeshFilter meshFilter = playerMesh.transform.Find("skin_1").GetComponent<MeshFilter>();

                // Stays null when the hair prefab failed to load, and SetPlayerMesh then receives
                // null for the hair.
                GameObject hairGO = null;
                if (hairPrefab != null)
                {
                    hairGO = GameObject.Instantiate(hairPrefab);
                    // Renamed from the clone name Unity assigns, so the object can be found by the
                    // fixed name hair.
                    hairGO.name = "hair";
                    // A value of -1 keeps the hair's own UVs. Start always passes -1, so players
                    // never take this branch.
                    if (hairColorIndex != -1)
                    {
                        // The skin_1 filter is dropped, and the hair's own filter is used for
                        // recolouring.
                        meshFilter = null;
                        meshFilter = hairGO.GetComponent<MeshFilter>();

                        if (meshFilter != null)
                        {
                            // Reading MeshFilter.mesh gives this hair its own mesh instance.
                            // Editing its UVs therefore leaves the shared asset and other players'
                            // hair unchanged.
                            Mesh clonedMesh = meshFilter.mesh;
                            // uv returns a copy of the array, which is why it is assigned back
                            // after the loop.
                            var uvs = clonedMesh.uv;
                            for (int i = 0; i < uvs.Length; i++)
                            {
                                // Every vertex samples one palette cell. The column is index %
                                // PaletteMaxCount and the row is the quotient, each scaled by
                                // TextureOffset and shifted by 0.0625. With a palette count of 8
                                // and index 10, column 2 and row 1 give (2 TextureOffset + 0.0625,
                                // TextureOffset + 0.0625).
                                uvs[i] = new Vector2((hairColorIndex % Global.PaletteMaxCount) * Global.TextureOffset + 0.0625f, (Mathf.FloorToInt(hairColorIndex / Global.PaletteMaxCount) * Global.TextureOffset) + 0.0625f);
                            }
                            // Writes the edited copy back so the mesh uses it.
                            clonedMesh.uv = uvs;
                        }
                    }
                }

                // Stays null when the clothes prefab is missing.
                GameObject clotheGO = null;
                if (clothePrefab != null)
                {
                    clotheGO = GameObject.Instantiate(clothePrefab);
                }

                // Records on the player which body, hair and clothes ids it was built from.
                player.SetBodyPartsID(bodyMeshId, hairMeshId, clotheMeshId);
                // Hands the mesh, clothes and hair objects over to the Player, which takes them
                // even when hair or clothes are null.
                player.SetPlayerMesh(playerMesh, clotheGO, hairGO);
                // Marks the player as a bot or the human before any rotation or tracking.
                player.SetBot(isBot);

                // Turns the mesh to the current POV, which is why pov must be set before any
                // spawn.
                player.RotateMesh(pov, true);
                player.ForceUpdateArrowDirection();
                // Tracked for the hand-over at EndGame. The mesh, hair and clothes objects are not
                // added separately here.
                AddToInstantiatedList(player.gameObject);

                return player;
            }

            // The callers in Start use the result directly, so a null returned here fails at the
            // caller.
            return null;
        }

        /// <summary>
        /// Wires a spawned player to its controller: the human to camera and touch input, a bot to
        /// a new NPC component. The difficulty argument matters only for bots and defaults to Null
        /// for the human.
        /// </summary>
        void InitializePlayer(Player player, bool isBot, Difficulty difficulty = Difficulty.Null)
        {
            if (!isBot)
            {
                // The camera follows the human and receives the POV so its view matches the chosen
                // rotation.
                CameraController.Instance.SetTarget(player.transform, pov);
                // Touch input receives the same POV as the camera.
                TouchController.Instance.SetPlayer(player, pov);
            }
            else
            {
                // Added at runtime. Each bot gets one NPC component because Start calls this once
                // per bot.
                NPC npc = player.gameObject.AddComponent<NPC>();
                npc.Difficulty = difficulty;
                // Registered here during Start. StartGame later calls NPCManager.Setup when the
                // flow's start event fires.
                NPCManager.Instance.AddNPC(npc);
            }
        }

        /// <summary>
        /// Spawns maxCount followers. Each is built from prefab clones and placed at a random point
        /// inside a randomly chosen spawn area that still has room. When playerStartsWithFollower
        /// is true, the first followers go one to each player in allPlayers order. It replaces
        /// allFollowers and edits positions in place, removing full areas.
        /// </summary>
        public void SpawnFollowers(List<LevelController.FollowersSpawnerPosition> positions, bool playerStartsWithFollower, int maxCount, string bodyMeshId, int bodyColorIndex, string hairMeshId, int hairColorIndex, string clotheMeshId, string faceId)
        {
            // Counts the followers spawned in this call.
            int followersCount = 0;
            // Prefabs are loaded once per call, so every follower in a call shares body, hair and
            // clothes. Each of these paths must resolve, because the code below instantiates them
            // without a null check.
            GameObject followerPrefab = Resources.Load<GameObject>("Followers/follower");
            GameObject followerMeshPrefab = Resources.Load<GameObject>("FollowersMesh/follower_" + bodyMeshId);
            GameObject followerHairPrefab = Resources.Load<GameObject>("Hairs/Follower/hair_" + hairMeshId);
            GameObject followerClothePrefab = Resources.Load<GameObject>("Clothes/Follower/clothes_" + clotheMeshId);

            // A new list replaces the old one, so AllFollowers holds only this call's followers.
            allFollowers = new List<FollowerComponent>(maxCount);
            // A maxCount of 0 or less spawns nothing and leaves allFollowers empty.
            while (followersCount < maxCount)
            {
                FollowerComponent follower = GameObject.Instantiate(followerPrefab).GetComponent<FollowerComponent>();
                GameObject followerMesh = GameObject.Instantiate(followerMeshPrefab);

                // Parented with world position kept, then local position and scale are reset, so
                // the mesh sits at the follower's origin at unit scale.
                followerMesh.transform.SetParent(follower.transform, true);
                followerMesh.transform.localPosition = Vector3.zero;
                followerMesh.transform.localScale = Vector3.one;

                // Resets the scale of every child of the follower mesh.
                for (int i = 0; i < followerMesh.transform.childCount; i++)
                {
                    followerMesh.transform.GetChild(i).transform.localScale = Vector3.one;
                }

                // The follower mesh prefab needs a skin_1 child with a MeshFilter, or this line
                // throws. The value is then replaced by the hair's filter.
                MeshFilter meshFilter = followerMesh.transform.Find("skin_1").GetComponent<MeshFilter>();

                // The face component is optional, as in SpawnPlayer.
                var faceUpdater = followerMesh.transform.GetComponent<PlayerFaceUpdater>();
                if (faceUpdater != null)
                {
                    faceUpdater.UpdateFace(faceId);
                }

                // Hair and clothes are parented to the mesh, so they move and turn with it when
                // the mesh is rotated below.
                GameObject hair = GameObject.Instantiate(followerHairPrefab);
                // Given a fixed name so the hair can be found by it.
                hair.name = "hair";
                hair.transform.SetParent(followerMesh.transform);
                hair.transform.localPosition = Vector3.zero;
                hair.transform.localScale = Vector3.one;

                meshFilter = null;
                // Unlike SpawnPlayer, followers always recolour the hair, whatever hairColorIndex
                // is.
                meshFilter = hair.GetComponent<MeshFilter>();
                if (meshFilter != null)
                {
                    // Gives each follower's hair its own mesh instance, so recolouring one does
                    // not touch the others.
                    Mesh clonedMesh = meshFilter.mesh;
                    var uvs = clonedMesh.uv;
                    for (int i = 0; i < uvs.Length; i++)
                    {
                        // Start passes hairColorIndex 0, giving column 0 and row 0, so every
                        // vertex gets UV (0.0625, 0.0625).
                        uvs[i] = new Vector2((hairColorIndex % Global.PaletteMaxCount) * Global.TextureOffset + 0.0625f, (Mathf.FloorToInt(hairColorIndex / Global.PaletteMaxCount) * Global.TextureOffset) + 0.0625f);
                    }
                    // The edited copy must be assigned back to take effect.
                    clonedMesh.uv = uvs;
                }

                GameObject clothe = GameObject.Instantiate(followerClothePrefab);
                // Given a fixed name so the clothes can be found by it.
                clothe.name = "clothe";
                clothe.transform.SetParent(followerMesh.transform);
                clothe.transform.localPosition = Vector3.zero;
                clothe.transform.localScale = Vector3.one;

                // positions must not be empty. Once every area is full and removed, Range(0, 0)
                // returns 0 and reading that index throws, so the areas' capacities must add up to
                // at least maxCount.
                int randomIndex = UnityEngine.Random.Range(0, positions.Count);
                LevelController.FollowersSpawnerPosition spawnArea = positions[randomIndex];

                // Picks a uniform point in the area's rectangle: width spans x and height spans z.
                // With centre (0, 0, 0), width 4 and height 6, x falls in [-2, 2] and z in [-3,
                // 3].
                float spawnX = UnityEngine.Random.Range(spawnArea.center.x - (spawnArea.width / 2f), spawnArea.center.x + (spawnArea.width / 2f));
                float spawnZ = UnityEngine.Random.Range(spawnArea.center.z - (spawnArea.height / 2f), spawnArea.center.z + (spawnArea.height / 2f));

                // Counts this follower against the area's capacity. The changed copy is written
                // back so the list keeps the new count.
                spawnArea.currentFollowersCount += 1;
                positions[randomIndex] = spawnArea;

                // A full area leaves the list so later followers never pick it. With a maximum of
                // 2, the second follower placed there removes it.
                if (spawnArea.currentFollowersCount >= spawnArea.maxFollowersCount)
                {
                    // Remove finds the area by equality, and the copy just written back matches
                    // the entry at randomIndex.
                    positions.Remove(spawnArea);
                }

                // Activated explicitly before it is placed.
                follower.gameObject.SetActive(true);
                // Placed at y 0 on the drawn point. A starting follower is moved again below.
                follower.transform.position = new Vector3(spawnX, 0, spawnZ);
                // A random float in [0.5, 1]; the float Range includes both ends.
                follower.seed = UnityEngine.Random.Range(0.5f, 1f);

                // FollowerBodyParts is optional. Without it, the hair and clothes objects still
                // exist but are not registered through it.
                FollowerBodyParts followerBodyParts = follower.GetComponent<FollowerBodyParts>();
                if (followerBodyParts != null)
                {
                    followerBodyParts.SetHair(hairMeshId, hair);
                    followerBodyParts.SetClothe(clotheMeshId, clothe);
                }

                // One starting follower per player. Follower indices 0 to players minus 1 match
                // allPlayers, so the human, first in the list, gets follower 0.
                if (followersCount < allPlayers.Count)
                {
                    if (playerStartsWithFollower)
                    {
                        // Attached before it is repositioned, with false passed through to
                        // AddFollower.
                        allPlayers[followersCount].AddFollower(follower, false);
                        // Picks a random point inside the leader's current radius. The disc's
                        // second coordinate becomes z on the next line.
                        Vector3 insideCircle = UnityEngine.Random.insideUnitCircle * allPlayers[followersCount].CurrentRadius;
                        insideCircle = new Vector3(insideCircle.x, 0f, insideCircle.y);
                        // Moves the follower from its area point into the leader's disc.
                        follower.transform.position = allPlayers[followersCount].transform.position + insideCircle;
                        // Starts it moving toward the leader's centre at followerBaseSpeed. A
                        // follower placed exactly on the centre gets zero velocity, because
                        // normalizing a zero vector returns zero.
                        follower.rb.velocity = (allPlayers[followersCount].transform.position - follower.rb.transform.position).normalized * followerBaseSpeed;
                        // Physics and solid collisions are switched on only for starting
                        // followers. Others keep whatever the prefab has.
                        follower.rb.isKinematic = false;
                        follower.col.isTrigger = false;
                        // Sets the leader link directly, alongside the AddFollower call.
                        follower.currentLeader = allPlayers[followersCount];
                    }
                }

                // Tracked for the hand-over at EndGame.
                AddToInstantiatedList(follower.gameObject);
                // Added in spawn order, so starting followers come first in the list.
                allFollowers.Add(follower);

                // Turns the follower's mesh to face opposite the view: y becomes pov y minus 180.
                // A POV of 90 gives -90, the same heading as 270.
                followerMesh.transform.rotation = Quaternion.Euler(followerMesh.transform.rotation.eulerAngles.x, pov.eulerAngles.y - 180f, followerMesh.transform.rotation.eulerAngles.z);

                followersCount++;

                // Ends the loop at maxCount, the same bound as the while condition.
                if (followersCount >= maxCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Handles every chest's collision event. The first collision hides all chests at once and
        /// raises ShouldShowChest.
        /// </summary>
        public void OnPlayerCollideWithChest()
        {
            // Deactivates the chests rather than destroying them, so they stay in the object list
            // handed to the flow.
            for (int i = 0; i < allChests.Count; i++)
            {
                allChests[i].SetActive(false);
            }

            shouldShowChest = true;
        }

        /// <summary>
        /// Adds an object to the tracked list once. The dictionary gives a constant-time duplicate
        /// check and the list keeps first-added order, so the two must always be changed together.
        /// </summary>
        public void AddToInstantiatedList(GameObject go)
        {
            // Ignores repeats, such as an object the flow reports after it was already added here.
            if (allInstantiatedGameObjectDict.ContainsKey(go))
            {
                return;
            }

            allInstantiatedGameObject.Add(go);
            allInstantiatedGameObjectDict.Add(go, true);
        }

        /// <summary>
        /// Runs on the flow's start event.
        /// </summary>
        void StartGame()
        {
            gameStarted = true;
            // Sets up the NPCs that InitializePlayer registered during Start.
            NPCManager.Instance.Setup();
        }

        /// <summary>
        /// Runs on the flow's end event with the human's finishing place. Place 1 outside Solo
        /// counts toward the rate prompt. After that it saves, hands over objects, resets missions
        /// and unloads assets.
        /// </summary>
        void EndGame(int playerFinishPos)
        {
            // Set first, so GameEnded already reads true for any code the calls below trigger.
            gameEnded = true;
            
            // Only first place counts, and wins in Solo never count.
            if (playerFinishPos == 1 && gameMode != GameMode.Solo)
            {
                // AddInt returns the stored total after adding one. At 10 the counter is reset and
                // the prompt shown, so it appears on every tenth counted win.
                int totalWin = SecurePrefs.AddInt("rate_total_win", 1);
                if (totalWin >= 10)
                {
                    // Reset before the prompt, so the next cycle starts from 0.
                    SecurePrefs.SetInt("rate_total_win", 0);
                    SecurePrefs.SetBool("rate_first_time", true);
                    // Shows the rate prompt with a null callback.
                    AppController.Instance.ShowRateUs(null);
                }
            }

            // Progress is saved before the flow receives the object list.
            Albeza.AlbezaController.Instance.SaveProgress();
            // The flow receives every object tracked this game in first-added order: chests, then
            // the human, bots and followers, plus anything the flow reported.
            flow.SetAllInstantiatedObject(allInstantiatedGameObject);
            // Calls ResetMissions on MissionSet.Current, then MissionSet.Save, at the end of every
            // game.
            MissionSet.Current.ResetMissions();
            MissionSet.Save();
            // Frees assets that are no longer referenced now that the game has ended.
            Resources.UnloadUnusedAssets();
        }
    }
}

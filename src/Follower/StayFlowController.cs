/*
 * Runs one round of this follower mode. It builds the HUD, counts down a warm-up, and then each
 * frame ticks the round timer, ranks players by follower count, and places navigation markers for
 * players who are off screen. The round ends on timeout or when eliminations leave one player. The
 * base controller calls InitializeGame first and then InitializeAfterPlayerSpawned with the
 * spawned list. That coroutine owns the warm-up and sets gameStarted, which most per-frame methods
 * wait for. LateUpdate rebuilds the sorted ranking that the rank UI, the rank meshes and EndGame
 * all read. EndGame stores streaks, win rate and coins in SecurePrefs, sets gameEnded and loads
 * the result scene additively.
 */
using System.Collections;
using System.Collections.Generic;
using Five;
using Albeza;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace Follower
{
    public class StayFlowController : GameFlowController
    {
        [Header("GAME DATA")]
        public int totalFollowersCount = 1000;
        public int totalPlayers = 8;
        /// <summary>
        /// Counts down in place during play and is the seconds left in the round. totalGameTimer
        /// keeps the starting value so EndGame can work out the time played.
        /// </summary>
        public float gameTimer = 120.0f;
        /// <summary>
        /// Consumed by the warm-up coroutine, which lowers it to zero or below, so a second warm-up
        /// would need it reset first.
        /// </summary>
        public float warmUpTimer = 3.0f;
        /// <summary>
        /// Seconds a one-shot remaining-time popup holds at full size before it shrinks away.
        /// </summary>
        public float showTimeDuration = 1.0f;

        [Header("WARMUP UI COMPONENTS")]
        public TextMeshProUGUI textWarmUpTimer;
        public RectTransform panelWarmUp;
        public CanvasGroup canvasGroupWarmUp;

        [Header("ENDTIMER UI COMPONENTS")]
        public TextMeshProUGUI textEndTimer;
        public RectTransform panelEndTimer;
        public CanvasGroup canvasGroupEnd;

        [Header("TUTORIAL UI COMPONENTS")]
        public RectTransform panelTutorial;
        public RectTransform iconArrow;
        public RectTransform iconHand;
        
        public CanvasGroup canvasGroupTutorial;
        public CanvasGroup canvasGroupArrow;
        public CanvasGroup canvasGroupHand;
        
        [Header("TIMER UI COMPONENTS")]
        public TextMeshProUGUI textGameTimer;
        public TextMeshProUGUI textKillCount;

        [Header("LEVEL UP & DOWN UI COMPONENTS")]
        public RectTransform iconSizeUp;
        public CanvasGroup canvasGroupSizeUp;
        public RectTransform iconSizeDown;
        public CanvasGroup canvasGroupSizeDown;

        [Header("RANK UI COMPONENTS")]
        public RankUI[] topRanks;
        public RankUI playerRank;
        
        [Header("NAVIGATION UI COMPONENTS")]
        public GameObject navigationPrefab;
        public Transform panelPlayerNavigation;

        /// <summary>
        /// Remaining-time thresholds in seconds, checked in order through showTimeLeftIndex, so
        /// they are expected in descending order and the array must hold at least one entry. Each
        /// entry before the last triggers a brief popup, and reaching the last entry starts a live
        /// countdown that stays up.
        /// </summary>
        public float[] showTimeLeftAt;

        [Header("Kill Announcement")]
        public AudioClip audioClipKill;
        public GameObject killAnnouncementPanel;
        public Image killAnnouncementBackground;
        public TextMeshProUGUI[] killAnnouncementTextTitles;
        public TextMeshProUGUI killAnnouncementTextValue;
        /// <summary>
        /// Titles chosen by kill count, where count 1 reads index 0, so the array needs an entry
        /// for every count AnnounceKill can receive.
        /// </summary>
        public string[] killAnnouncements;

        private Player player;
        /// <summary>
        /// Replaced by the spawned list in the warm-up coroutine; the navigation code assumes the
        /// human player is its first element.
        /// </summary>
        private List<Player> allPlayers;
        /// <summary>
        /// Scratch copy of allPlayers re-sorted by follower count every LateUpdate after the game
        /// starts. EndGame and the result screen use whatever order it held last.
        /// </summary>
        private List<Player> allPlayersSortByScore;
        /// <summary>
        /// Holds one marker per bot, in the order bots appear in allPlayers, and is indexed as
        /// player index minus one.
        /// </summary>
        private List<NavigationUI> allNavigationUI;
        private List<GameObject> allInstantiatedObject;

        /// <summary>
        /// Advances through showTimeLeftAt but never past its last index, so once the last
        /// threshold is reached the countdown branch runs on every later frame.
        /// </summary>
        private int showTimeLeftIndex;

        /// <summary>
        /// Set by the warm-up coroutine once the countdown ends; the timer, rank, indicator and
        /// tutorial logic do nothing until then.
        /// </summary>
        private bool gameStarted;
        /// <summary>
        /// Set only by EndGame after its guards pass, which stops the timer, blocks repeat end
        /// checks and makes Update disable every player each frame.
        /// </summary>
        private bool gameEnded;
        private bool isPanelTutorialFadingOut;
        private bool isPanelEndTimerFadingOut;
        /// <summary>
        /// Counts seconds toward the next warm-up text pulse; subtracting 1 instead of resetting
        /// carries the remainder into the next second.
        /// </summary>
        private float warmUpTimerAnimationCounter;
        private float endTimerAnimationCounter;
        private float totalGameTimer;

        /// <summary>
        /// Sequence of the kill announcement animation.
        /// </summary>
        private Sequence sequence;

        /// <summary>
        /// These overrides answer fixed configuration queries from the base controller; only the
        /// player and follower counts come from inspector values.
        /// </summary>
        public override bool IsRandomizePOV()
        {
            return true;
        }

        public override bool StartsWithFollower()
        {
            return true;
        }

        public override bool SpawnSeparately()
        {
            return true;
        }

        public override bool SpawnInCircle()
        {
            return false;
        }

        public override int TotalPlayers()
        {
            return totalPlayers;
        }
        
        public override int TotalFollowers()
        {
            return totalFollowersCount;
        }

        /// <summary>
        /// Prepares the lists and hides the warm-up and tutorial UI by zero scale and zero alpha,
        /// so the fade-in tweens later grow them from nothing.
        /// </summary>
        public override void InitializeGame()
        {
            base.InitializeGame();
            
            allPlayers = new List<Player>(totalPlayers);
            allPlayersSortByScore = new List<Player>(totalPlayers);
            // One navigation marker per opponent, which assumes exactly one human among
            // totalPlayers.
            allNavigationUI = new List<NavigationUI>(totalPlayers - 1);
            
            panelEndTimer.gameObject.SetActive(false);
            
            // The round timer text starts at the rounded-up duration, so a 119.5 second timer
            // shows as 120 seconds.
            textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));
            textWarmUpTimer.text = warmUpTimer.Format();

            panelWarmUp.localScale = Vector3.zero;
            canvasGroupWarmUp.alpha = 0.0f;
            
            panelTutorial.localScale = Vector3.zero;
            canvasGroupTutorial.alpha = 0.0f;
            
            iconArrow.localScale = Vector3.zero;
            canvasGroupArrow.alpha = 0.0f;
            
            iconHand.localScale = Vector3.zero;
            canvasGroupHand.alpha = 0.0f;
            
            // Keeps the starting duration because gameTimer itself is counted down.
            totalGameTimer = gameTimer;
        }

        public override void InitializeAfterPlayerSpawned(Player player, List<Player> allPlayers)
        {
            // Runs the setup as a coroutine so the warm-up countdown can wait across frames.
            StartCoroutine(InitializeAfterPlayerSpawnedCoroutine(player, allPlayers));
        }

        IEnumerator InitializeAfterPlayerSpawnedCoroutine(Player player, List<Player> allPlayers)
        {
            // Replaces the list created in InitializeGame with the caller's list, so later changes
            // to that list show up here too.
            this.allPlayers = allPlayers;
            this.player = player;

            // initialize all player navigation and level up/down feature
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                Player cPlayer = allPlayers[i];

                // Only bots get a navigation marker, so with the human at index 0 the marker for
                // allPlayers[i] ends up at allNavigationUI[i - 1].
                if (cPlayer.IsBot)
                {
                    NavigationUI cNavigationUI = Instantiate(navigationPrefab).GetComponent<NavigationUI>();
                    if (cNavigationUI != null)
                    {
                        cNavigationUI.transform.SetParent(panelPlayerNavigation);
                        cNavigationUI.transform.localScale = Vector3.one;
                        cNavigationUI.Init(cPlayer.PlayerName, cPlayer.radiusColor);
                        allNavigationUI.Add(cNavigationUI);

                        // Reports the new marker through the instantiation event so listeners can
                        // track the object.
                        if(OnInstantiatedGameObjectEvent != null)
                        {
                            OnInstantiatedGameObjectEvent.Invoke(cNavigationUI.gameObject);
                        }

                    }
                }

                // Size-up and size-down popups are only hooked to the non-bot player.
                if (!cPlayer.IsBot)
                {
                    cPlayer.OnLevelUp.AddListener(ShowSizeUp);
                    cPlayer.OnLevelDown.AddListener(ShowSizeDown);
                }

                // Every player, the human included, hides its marker on death; RemoveNavigation
                // ignores the human.
                cPlayer.OnKilled.AddListener(RemoveNavigation);
            }

            // initialize all player on rank
            for (int i = 0; i < topRanks.Length; ++i)
            {
                // The first min(topRanks.Length, player count) entries are shown in spawn order.
                // At the first entry past the player count, that entry is switched off and the
                // loop stops, and UpdateRank later skips inactive entries.
                RankUI rank = topRanks[i];
                rank.gameObject.SetActive(false);

                if (i >= allPlayers.Count)
                {
                    break;
                }

                rank.gameObject.SetActive(true);
                rank.Set(i + 1, allPlayers[i].FollowersCount, allPlayers[i].PlayerName, allPlayers[i].IsBot,
                    allPlayers[i].RankColor);
            }

            // animate fade in for warm up panel and tutorial panel
            {
                // Both panels grow with an overshoot while fading in, and the tutorial parts start
                // 0.05, 0.1 and 0.15 seconds later so they appear one after another.
                Sequence sequenceWarmup = DOTween.Sequence();
                sequenceWarmup.Insert(0.0f, panelWarmUp.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                sequenceWarmup.Insert(0.0f, canvasGroupWarmUp.DOFade(1.0f, 0.1f));
                
                Sequence sequenceTutorial = DOTween.Sequence();
                sequenceTutorial.Insert(0.05f, panelTutorial.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                sequenceTutorial.Insert(0.05f, canvasGroupTutorial.DOFade(1.0f, 0.1f));
                sequenceTutorial.Insert(0.1f, iconArrow.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                sequenceTutorial.Insert(0.1f, canvasGroupArrow.DOFade(1.0f, 0.1f));
                sequenceTutorial.Insert(0.15f, iconHand.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                sequenceTutorial.Insert(0.15f, canvasGroupHand.DOFade(1.0f, 0.1f));
            }

            // timer count down for warm up, update every frame
            {
                // Runs once per frame. With warmUpTimer at 3 the text reads 3, 2 and 1 as it
                // falls, then the loop exits at zero or below.
                while (warmUpTimer > 0)
                {
                    textWarmUpTimer.text = Mathf.CeilToInt(warmUpTimer).Format();

                    warmUpTimer -= Time.deltaTime;
                    warmUpTimerAnimationCounter += Time.deltaTime;
                    // Once per elapsed second the text squashes to 1.2 by 0.8, stretches to 0.8 by
                    // 1.2, then returns to 1, each step taking 0.05 seconds.
                    if (warmUpTimerAnimationCounter >= 1.0f)
                    {
                        warmUpTimerAnimationCounter--;
                        textWarmUpTimer.transform.DOScale(new Vector3(1.2f, 0.8f), 0.05f).OnComplete(() =>
                        {
                            textWarmUpTimer.transform.DOScale(new Vector3(0.8f, 1.2f), 0.05f).OnComplete(() =>
                            {
                                textWarmUpTimer.transform.DOScale(1.0f, 0.05f);
                            });
                        });
                    }
                    yield return null;
                }

                // Shows 0 because the loop exits before it can draw a value at or below zero.
                textWarmUpTimer.text = "0";
            }

            // animate fade out for warm up panel
            {
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(0.0f, panelWarmUp.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack));
                sequence.Insert(0.0f, canvasGroupWarmUp.DOFade(0.0f, 0.1f));
            }

            // Everything that waits for gameStarted begins on the next Update or LateUpdate after
            // this point.
            gameStarted = true;

            if (OnGameStartedEvent != null)
            {
                OnGameStartedEvent.Invoke();
            }

            // Let all player do its own bot AI
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                // Players only become active after the warm-up, so nobody moves during the
                // countdown.
                allPlayers[i].EnableAllFunctionality();
            }
        }

        public override void SetAllInstantiatedObject (List<GameObject> allInstantiatedObject) {
            this.allInstantiatedObject = allInstantiatedObject;
        }

        /// <summary>
        /// Tutorial and timers run before UpdateAllPlayersFunctionality, so a timeout that ends the
        /// game in UpdateGameTimer disables players in the same frame.
        /// </summary>
        void Update()
        {
            UpdateTutorialState();
            UpdateGameTimer();
            UpdateEndTimer();
            UpdateAllPlayersFunctionality();
        }

        /// <summary>
        /// Runs after all Update calls, so the ranking and kill checks see each frame's final
        /// follower counts and active states.
        /// </summary>
        void LateUpdate()
        {
            UpdateRank();
            UpdateRankMesh();
            UpdatePlayerIndicator();
            UpdateKillCount();
            UpdateKillToEndGame();
            
            // The rank, indicator and end-check methods above guard themselves, so this early
            // return only protects the name scaling below.
            if (!gameStarted)
            {
                return;
            }

            // Mimic the size of the text.
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                // Scales every other player's name so body scale times name scale equals the
                // human's product. With the human at body 2 and name 1, and a bot at body 4, the
                // bot's name becomes 1 × 2 / 4 = 0.5, and 4 × 0.5 gives 2, the same as the
                // human's.
                if (allPlayers[i] != player)
                {
                    var textNameScale = player.textName.transform.localScale.x * (player.transform.localScale.x / allPlayers[i].transform.localScale.x);
                    var textNameBackgroundScale = player.backgroundName.transform.localScale.x * (player.transform.localScale.x / allPlayers[i].transform.localScale.x);
                    allPlayers[i].textName.transform.localScale = textNameScale * Vector3.one;
                    allPlayers[i].backgroundName.transform.localScale = textNameBackgroundScale * Vector3.one;
                }
            }
        }

        /// <summary>
        /// Ends the round when the human is inactive, or when the number of inactive players equals
        /// totalPlayers - 1. With 8 players, the round ends once 7 are inactive.
        /// </summary>
        private void UpdateKillToEndGame()
        {
            if (gameEnded) return;
            // Also covers the frames before the spawn list arrives, when the list from
            // InitializeGame is still empty.
            if (allPlayers.Count <= 0) return;

            var isEndGame = false;
            if (!player.gameObject.activeSelf) isEndGame = true;
            var inactivePlayerCount = 0;
            for (var i = 0; i < allPlayers.Count; i++)
            {
                if (!allPlayers[i].gameObject.activeSelf) inactivePlayerCount++;
            }
            if (inactivePlayerCount == totalPlayers - 1) isEndGame = true;
            if (isEndGame) EndGame();
        }

        private void UpdateKillCount()
        {
            if (player == null) return;
            // Redrawn every LateUpdate from the human's kill count as a fixed label followed by
            // the number.
            textKillCount.text = "淘汰 : " + player.killCount.Format();
        }

        void UpdateTutorialState()
        {
            // The first mouse or touch press after the game starts hides the tutorial; the flag
            // makes the fade run only once.
            if (!isPanelTutorialFadingOut && Input.GetMouseButton(0) && gameStarted)
            {
                isPanelTutorialFadingOut = true;
                {
                    Sequence sequence = DOTween.Sequence();
                    sequence.Insert(0.0f, panelTutorial.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack));
                    sequence.Insert(0.0f, canvasGroupTutorial.DOFade(0.0f, 0.1f));
                }
            }
        }

        void UpdateGameTimer()
        {
            if (!gameStarted) return;
            
            if (gameEnded) {
                return;
            }
            
            // Clamped at zero so the text never shows negative time and the end check below sees
            // exactly 0.
            gameTimer = Mathf.Max(0.0f, gameTimer - Time.deltaTime);
            textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));

            // Keeps calling EndGame each frame while it returns early, because gameEnded stays
            // false until EndGame passes its guards.
            if (gameTimer <= 0.0f)
            {
                EndGame();
            }
        }

        void UpdateEndTimer() {
            if (!gameStarted)
            {
                return;
            }

            // Reads the current threshold. If showTimeLeftAt is {30, 10}, reaching 30 seconds
            // shows a one-shot "30s" popup and moves the index to 1. At 10 seconds the last-index
            // branch takes over and redraws the countdown every frame.
            if (gameTimer <= showTimeLeftAt[showTimeLeftIndex])
            {
                bool isLastIndex = false;
                // Decided before the index moves, because the increment below stops at the last
                // index and could not tell the two cases apart afterwards.
                if (showTimeLeftIndex == showTimeLeftAt.Length - 1)
                {
                    isLastIndex = true;
                }
                if (showTimeLeftIndex + 1 < showTimeLeftAt.Length)
                {
                    showTimeLeftIndex++;
                }

                if (!isLastIndex)
                {
                    // If the panel is still visible from an earlier popup, this threshold gets no
                    // new popup, but the index has already moved on.
                    if (!panelEndTimer.gameObject.activeSelf)
                    {
                        panelEndTimer.gameObject.SetActive(true);
                        textEndTimer.text = Mathf.CeilToInt(gameTimer).Format() + "s";
                        panelEndTimer.localScale = Vector3.zero;
                        canvasGroupEnd.alpha = 0.0f;

                        // shot animation
                        Sequence sequence = DOTween.Sequence();
                        sequence.Insert(0.0f, panelEndTimer.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                        sequence.Insert(0.0f, canvasGroupEnd.DOFade(1.0f, 0.1f));
                        sequence.AppendInterval(showTimeDuration);
                        sequence.Append(panelEndTimer.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack));
                        sequence.Append(canvasGroupEnd.DOFade(0.0f, 0.1f));
                        sequence.OnComplete(() =>
                        {
                            panelEndTimer.gameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    // In the last stretch the panel is opened once and left up, while the text and
                    // the per-second pulse update every frame.
                    if (!panelEndTimer.gameObject.activeSelf)
                    {
                        panelEndTimer.gameObject.SetActive(true);
                        panelEndTimer.localScale = Vector3.zero;
                        canvasGroupEnd.alpha = 0.0f;
                        
                        Sequence sequence = DOTween.Sequence();
                        sequence.Insert(0.0f, panelEndTimer.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack));
                        sequence.Insert(0.0f, canvasGroupEnd.DOFade(1.0f, 0.1f));
                    }

                    textEndTimer.text = Mathf.CeilToInt(gameTimer).Format() + "s";

                    endTimerAnimationCounter += Time.deltaTime;

                    // The same squash, stretch and settle pulse as the warm-up timer, fired once
                    // per elapsed second with the remainder kept.
                    if (endTimerAnimationCounter >= 1.0f)
                    {
                        endTimerAnimationCounter--;
                        textEndTimer.transform.DOScale(new Vector3(1.2f, 0.8f), 0.05f).OnComplete(() =>
                        {
                            textEndTimer.transform.DOScale(new Vector3(0.8f, 1.2f), 0.05f).OnComplete(() =>
                            {
                                textEndTimer.transform.DOScale(1.0f, 0.05f);
                            });
                        });
                    }
                }
            }

            // When time runs out, the countdown panel shrinks and fades after a 1 second delay,
            // and the flag keeps this from being queued again.
            if (gameTimer <= 0.0f)
            {
                if (!isPanelEndTimerFadingOut)
                {
                    isPanelEndTimerFadingOut = true;
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Insert(1.0f, panelEndTimer.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack));
                        sequence.Insert(1.0f, canvasGroupEnd.DOFade(0.0f, 0.1f));
                    }
                }
            }
        }

        void UpdateRank()
        {
            if (!gameStarted){
                return;
            }
                

            // Copy all player so that we can sort copied list
            // Sort players by score, from player with highest score to player with lowest score
            allPlayersSortByScore.Clear();
            // Copied first so allPlayers keeps its spawn order, which the navigation marker
            // indexing relies on.
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                allPlayersSortByScore.Add(allPlayers[i]);
            }
            // Bubble sort in descending follower count. The strict less-than leaves tied players
            // in their previous relative order, and n full passes guarantee the list is sorted.
            for (int i = 0; i < allPlayersSortByScore.Count; ++i)
            {
                for (int j = 0; j < allPlayersSortByScore.Count - 1; ++j)
                {
                    if (allPlayersSortByScore[j].FollowersCount < allPlayersSortByScore[j + 1].FollowersCount)
                    {
                        // Swap places if bigger score comes after smaller score
                        Player temp = allPlayersSortByScore[j + 1];
                        allPlayersSortByScore[j + 1] = allPlayersSortByScore[j];
                        allPlayersSortByScore[j] = temp;
                    }
                }
            }

            // Update top ranks
            bool isPlayerOnTopRanks = false;
            for (int i = 0; i < topRanks.Length; ++i)
            {
                RankUI rank = topRanks[i];

                // Inactive entries are skipped, so the number of visible rows set up in the
                // warm-up coroutine decides how many sorted players are shown.
                if (!rank.gameObject.activeSelf)
                {
                    continue;
                }

                rank.Set(i + 1, allPlayersSortByScore[i].FollowersCount, allPlayersSortByScore[i].PlayerName, 
                    allPlayersSortByScore[i].IsBot, allPlayersSortByScore[i].RankColor);

                // Any non-bot in a visible row counts as the human being listed, which hides the
                // extra player rank row.
                if (!allPlayersSortByScore[i].IsBot)
                {
                    isPlayerOnTopRanks = true;
                }
            }

            // Update player rank
            if (!isPlayerOnTopRanks)
            {
                // Outside the visible rows, the separate row shows the human's 1-based position in
                // the sorted list.
                int index = allPlayersSortByScore.IndexOf(player);
                playerRank.Set(index + 1, player.FollowersCount, player.PlayerName, player.IsBot, player.RankColor);

                if (!playerRank.IsShowing)
                {
                    playerRank.Show();
                }
            }
            else if (playerRank.IsShowing)
            {
                playerRank.Hide();
            }
        }

        /// <summary>
        /// Uses the sorted list. The leader gets a trophy only when its level is above 0; any other
        /// player whose level is above the human's gets a skull; everyone else has both hidden.
        /// </summary>
        void UpdateRankMesh()
        {
            if (!gameStarted) return;
            if (allPlayersSortByScore.Count <= 0) return;
            if (player == null) return;
            var cLevel = player.CurrentLevel;
            for (var i = 0; i < allPlayersSortByScore.Count; i++)
            {
                var p = allPlayersSortByScore[i];
                // A leader at level 0 falls through to the skull and hide checks like any other
                // player.
                if (i == 0 && p.CurrentLevel > 0)
                {
                    p.ShowTrophy();
                }
                else if (p.CurrentLevel > cLevel)
                {
                    p.ShowSkull();
                }
                else
                {
                    p.HideSkull();
                    p.HideTrophy();
                }
            }
        }

        void UpdatePlayerIndicator()
        {
            if (!gameStarted){
                return;
            }

            // Dead or inactive players and the human are skipped, so only live bots update their
            // markers.
            for (int i = 0; i < allPlayers.Count; ++i)
            {
                Player cPlayer = allPlayers[i];
                if (cPlayer == null) continue;
                if (!cPlayer.gameObject.activeSelf) continue;
                if (cPlayer == player)
                {
                    continue;
                }

                // Player navigation UI
                {
                    // Maps allPlayers index i to the bot marker list, which only lines up when the
                    // human sits at index 0.
                    NavigationUI cNavigationUI = allNavigationUI[i - 1];

                    if (!cPlayer.IsOnScreen)
                    {
                        // Body is not on screen
                        Vector3 playerViewportPosition = SceneSingleton<CameraController>.Instance.MainCamera.WorldToViewportPoint(cPlayer.transform.position);

                        // A point behind the camera projects with a non-positive z and mirrored x
                        // and y. Negating the vector turns it back toward the correct side.
                        if (playerViewportPosition.z <= 0.0f)
                        {
                            playerViewportPosition *= -1.0f;
                        }
                        // Moves the viewport point to a centre-origin range where the screen edges
                        // are -1 and 1.
                        Vector2 delta = new Vector2(playerViewportPosition.x - 0.5f, playerViewportPosition.y - 0.5f) * 2.0f;
                        float highestValue = Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y));
                        // Divides by the larger axis so that axis becomes ±0.4, then re-centres. A
                        // point at viewport (1.5, 0.75) gives delta (2, 0.5), which becomes (0.4,
                        // 0.1) and then (0.9, 0.6), keeping the marker inside the screen edge.
                        delta = (delta / (highestValue * 2.5f)) + new Vector2(0.5f, 0.5f);
                        cNavigationUI.transform.position = SceneSingleton<CameraController>.Instance.MainCamera.ViewportToScreenPoint(delta);

                        // Only the z angle of the look rotation is applied, so the marker turns in
                        // the screen plane and keeps its own x and y angles.
                        Quaternion rotation = Quaternion.LookRotation(playerViewportPosition, Vector3.forward);
                        cNavigationUI.transform.rotation = Quaternion.Euler(cNavigationUI.transform.rotation.eulerAngles.x, cNavigationUI.transform.rotation.eulerAngles.y, rotation.eulerAngles.z);
                        cNavigationUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        // Body is on screen
                        cNavigationUI.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// After the game ends, this disables every player again on every frame, not just once.
        /// </summary>
        void UpdateAllPlayersFunctionality()
        {
            if (!gameStarted){
                return;
            }
                

            if (!gameEnded){
                return;
            }
                

            for (int i = 0; i < allPlayers.Count; ++i)
            {
                allPlayers[i].DisableAllFunctionality();
            }
        }

        /// <summary>
        /// Resets the icon to invisible before each run, so a new level-up restarts the popup. It
        /// grows and fades in over 0.5 seconds, then from 1.1 seconds grows to 1.5 while fading
        /// out.
        /// </summary>
        void ShowSizeUp()
        {
            iconSizeUp.transform.localScale = Vector3.zero;
            canvasGroupSizeUp.alpha = 0.0f;
            iconSizeUp.gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence();
            sequence.Insert(0.0f, iconSizeUp.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack));
            sequence.Insert(0.0f, canvasGroupSizeUp.DOFade(1.0f, 0.25f));
            sequence.AppendInterval(2.0f);
            sequence.Insert(1.1f, iconSizeUp.transform.DOScale(1.5f, 0.5f));
            sequence.Insert(1.1f, canvasGroupSizeUp.DOFade(0.0f, 0.25f));
        }

        /// <summary>
        /// Same timing as ShowSizeUp, applied to the size-down icon.
        /// </summary>
        void ShowSizeDown()
        {
            iconSizeDown.transform.localScale = Vector3.zero;
            canvasGroupSizeDown.alpha = 0.0f;
            iconSizeDown.gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence();
            sequence.Insert(0.0f, iconSizeDown.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack));
            sequence.Insert(0.0f, canvasGroupSizeDown.DOFade(1.0f, 0.25f));
            sequence.AppendInterval(2.0f);
            sequence.Insert(1.1f, iconSizeDown.transform.DOScale(1.5f, 0.5f));
            sequence.Insert(1.1f, canvasGroupSizeDown.DOFade(0.0f, 0.25f));
        }

        /// <summary>
        /// Hides the dead bot's marker using the same index-minus-one mapping as
        /// UpdatePlayerIndicator. The human has no marker, so its death is ignored.
        /// </summary>
        void RemoveNavigation(Player killedPlayer)
        {
            if (allPlayers.Count <= 0) return;
            if (killedPlayer == player) return;
            var index = allPlayers.IndexOf(killedPlayer);
            if (index != -1)
            {
                allNavigationUI[index - 1].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// count is 1-based and selects the title from killAnnouncements, so it must be between 1
        /// and the array length.
        /// </summary>
        public void AnnounceKill(int count, string killedPlayerName)
        {
            Debug.Log("!$! AnnounceKill =======" + killedPlayerName);
            float animationDuration = 0.25f;

            // Play audio
            Singleton<AudioManager>.Instance.Play(audioClipKill);

            // Set to zero
            killAnnouncementBackground.SetToTransparent();
            foreach (var textMesh in killAnnouncementTextTitles)
            {
                textMesh.rectTransform.SetToZeroScale();
                textMesh.text = killAnnouncements[count - 1];
            }
            killAnnouncementTextValue.SetToTransparent();
            killAnnouncementTextValue.text = "You eliminated " + killedPlayerName;
            Debug.Log("!$! AnnounceKill ===killAnnouncementTextValue====" + killAnnouncementTextValue.text);
            // Show
            float totalSequenceDelay = 0.0f;
            {
                // Finishing the previous sequence jumps it to its end state before the new one is
                // built, so quick kills don't leave two timelines fighting over the same UI.
                if (sequence != null)
                {
                    sequence.Complete();
                }
                sequence = DOTween.Sequence();

                // Timeline: background fades in from 0 to 0.25 s, titles scale to 1.2 from 0.25 to
                // 0.375 s, then back to 1 with the value text fading in from 0.375 s. Everything
                // holds until 2.5 s. Titles and value hide from 2.5 to 2.625 s, and the background
                // fades out from 2.625 to 2.875 s.
                sequence.Insert(totalSequenceDelay, killAnnouncementBackground.gameObject.Show(killAnnouncementBackground.DOFade(1.0f, animationDuration)));
                totalSequenceDelay += animationDuration;

                foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
                {
                    Debug.Log("!$! AnnounceKill ===textMeshProUGUI2====" + textMesh.text);
                    sequence.Insert(totalSequenceDelay, textMesh.gameObject.Show(textMesh.rectTransform.DOScale(1.2f, animationDuration / 2.0f)));
                }
                totalSequenceDelay += animationDuration / 2.0f;

                foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
                {
                    sequence.Insert(totalSequenceDelay, textMesh.gameObject.Show(textMesh.rectTransform.DOScale(1.0f, animationDuration / 2.0f)));
                }
                sequence.Insert(totalSequenceDelay, killAnnouncementTextValue.gameObject.Show(killAnnouncementTextValue.DOFade(1.0f, animationDuration)));
                totalSequenceDelay += animationDuration / 2.0f;
                // Hold time during which the announcement stays fully visible before the hide
                // steps start.
                totalSequenceDelay += 2.0f;

                // Hide
                foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
                {
                    sequence.Insert(totalSequenceDelay, textMesh.gameObject.Hide(textMesh.rectTransform.DOScale(0f, animationDuration / 2.0f)));
                }
                sequence.Insert(totalSequenceDelay, killAnnouncementTextValue.gameObject.Hide(killAnnouncementTextValue.DOFade(0f, animationDuration / 2.0f)));
                totalSequenceDelay += animationDuration / 2.0f;

                sequence.Insert(totalSequenceDelay, killAnnouncementBackground.gameObject.Hide(killAnnouncementBackground.DOFade(0f, animationDuration)));
                totalSequenceDelay += animationDuration;
            }
        }


        public void HideKillAnnouncement()
        {
            StartCoroutine(HideKillAnnouncementCoroutine());
        }


        /// <summary>
        /// Waits 2 seconds, then shrinks the titles and fades the value over 0.125 seconds, and
        /// fades the background from 0.125 to 0.375 seconds on that timeline.
        /// </summary>
        public IEnumerator HideKillAnnouncementCoroutine()
        {
            float animationDuration = 0.25f;
            float totalSequenceDelay = 0.0f;
            Sequence sequence = DOTween.Sequence();

            yield return new WaitForSeconds(2.0f);
            foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
            {
                sequence.Insert(totalSequenceDelay, textMesh.gameObject.Hide(textMesh.rectTransform.DOScale(0f, animationDuration / 2.0f)));
            }
            sequence.Insert(totalSequenceDelay, killAnnouncementTextValue.gameObject.Hide(killAnnouncementTextValue.DOFade(0f, animationDuration / 2.0f)));
            totalSequenceDelay += animationDuration / 2.0f;

            sequence.Insert(totalSequenceDelay, killAnnouncementBackground.gameObject.Hide(killAnnouncementBackground.DOFade(0f, animationDuration)));
            totalSequenceDelay += animationDuration;
        }

        void EndGame()
        {
            Debug.Log("!$! StayFlowController EndGame ============================================");
            // Returning here leaves gameEnded false, so a timeout or elimination check calls
            // EndGame again on a later frame once ranking data exists.
            if (allPlayersSortByScore.Count <= 0) return;
            if (player == null) return;
              
            var rank = 0;
            // The human's rank is its 1-based position in the last sorted list. Because the
            // timeout path runs in Update, that order comes from the previous frame's LateUpdate.
            var players = allPlayersSortByScore.ToArray();
            for (var i = 0; i < players.Length; i++)
            {
                if (players[i].IsBot) continue;
                rank = i + 1;
                if (i == 0)
                {
                    SceneSingleton<MissionManager>.Instance.PlayerRankFirst();
                }
                break;
            }

            var experienceGain = 1;
            var coinGain = 2;
            // The reward depends on the human's sorted position: index 1, second place, gives 10
            // experience and 10 coins. The starting values 1 and 2 apply if no non-bot is found.
            for (var i = 0; i < players.Length; i++)
            {
                if (players[i].IsBot) continue;
                switch (i)
                {
                    case 0:
                        experienceGain = 20;
                        coinGain = 20;
                        break;
                    case 1:
                        experienceGain = 10;
                        coinGain = 10;
                        break;
                    case 2:
                        experienceGain = 5;
                        coinGain = 5;
                        break;
                    case 3:
                        experienceGain = 2;
                        coinGain = 3;
                        break;
                    case 4:
                        experienceGain = 2;
                        coinGain = 3;
                        break;
                    case 5:
                        experienceGain = 1;
                        coinGain = 2;
                        break;
                    case 6:
                        experienceGain = 1;
                        coinGain = 2;
                        break;
                    case 7:
                        experienceGain = 1;
                        coinGain = 2;
                        break;
                    default:
                        experienceGain = 1;
                        coinGain = 2;
                        break;
                }
                break;
            }

            // Coins and experience are credited by the result screen as it shows them, as in
            // Classic.

            var isPlayerWin = false;
            // With time left, the round ended by elimination, and the human wins only if still
            // active. On timeout, the human wins only by leading the follower ranking.
            if (gameTimer > 0)
            {
                if (player.gameObject.activeSelf)
                {
                    isPlayerWin = true;
                }
            }
            else
            {
                if (allPlayersSortByScore[0] == player)
                {
                    isPlayerWin = true;
                }
            }

            if (isPlayerWin)
            {
                SecurePrefs.AddInt("win_streak", 1);
                SecurePrefs.SetInt("lose_streak", 0);
            }
            else
            {
                SecurePrefs.AddInt("lose_streak", 1);
                SecurePrefs.SetInt("win_streak", 0);
            }
           
            // The best score only ever rises, and it is stored under the classic score key.
            if (SecurePrefs.GetLong("user_best_classic_score") < player.FollowersCount)
            {
                SecurePrefs.SetLong("user_best_classic_score", player.FollowersCount);
            }
            var plays = SecurePrefs.AddInt("classic_play", 1);
            var previousWinCount = SecurePrefs.GetInt("acc_classic");
            var winCount = isPlayerWin ? previousWinCount + 1 : previousWinCount;
            SecurePrefs.SetInt("acc_classic", winCount);
            // Win rate is total wins divided by total plays after this round. For example, 3 wins
            // over 12 plays stores 0.25.
            var winRate = (float)winCount / plays;
            SecurePrefs.SetFloat("wr_classic_play", winRate);
            // Set after the stats are written, so the end checks stop calling EndGame and Update
            // starts disabling players.
            gameEnded = true;
            if (OnGameEndedEvent != null)
            {
                OnGameEndedEvent.Invoke(rank);
            }
            
            // Added to a separate running coin total apart from the coins balance.
            SecurePrefs.AddLong("tk_coin", coinGain);
            // Saved before the result scene loads, so the stored prefs are written out even if the
            // result screen is left early.
            Singleton<AlbezaController>.Instance.SaveProgress();
            ShowResultScreen(isPlayerWin, experienceGain, coinGain);
            
            Singleton<Tracker>.Instance.Log("player.endGame", Tracker.PayloadBasic(), AppController.PayloadEndGame(coinGain, rank, player.killCount));
            // Seconds actually played, rounded down; 120 starting seconds with 37.4 left gives 82.
            int playTime = Mathf.FloorToInt(totalGameTimer - gameTimer);
            if (isPlayerWin) Singleton<Tracker>.Instance.Log("player.battleWin", Tracker.PayloadBasic(), AppController.PayloadBattle(isPlayerWin), AppController.PayloadPlaytimeGame(playTime));
            else Singleton<Tracker>.Instance.Log("player.battleLose", Tracker.PayloadBasic(), AppController.PayloadBattle(isPlayerWin), AppController.PayloadPlaytimeGame(playTime));
        }

        /// <summary>
        /// Returns the rate EndGame stored, so it reflects only rounds that have already finished.
        /// </summary>
        public override float GetWinRate()
        {
            return SecurePrefs.GetFloat("wr_classic_play");
        }

        void ShowResultScreen(bool isPlayerWin, int experienceGain, int coinGain)
        {
            StartCoroutine(ShowResultScreenCoroutine(isPlayerWin, experienceGain, coinGain));
        }

        IEnumerator ShowResultScreenCoroutine(bool isPlayerWin, int experienceGain, int coinGain)
        {
            SceneSingleton<MainController>.Instance.DimBackgroundMusic(false);

            // Loaded additively, so this scene and its players stay loaded under the result
            // screen.
            SceneManager.LoadScene("ResultClassic", LoadSceneMode.Additive);
            // Polls once per frame until the loaded scene has registered its controller, because
            // the scene load does not finish within this call.
            while (SceneSingleton<ResultClassicController>.Instance == null)
            {
                yield return null;
            }

            // Set up and shown as Classic does; the screen credits the coins and experience.
            SceneSingleton<ResultClassicController>.Instance.InitializeUserInterface();
            // Passes the final sorted list and the tracked instantiated objects, so the result
            // screen shows the last ranking.
            SceneSingleton<ResultClassicController>.Instance.InitializeUserInterface(experienceGain, coinGain, allPlayersSortByScore, allInstantiatedObject, false);
            SceneSingleton<ResultClassicController>.Instance.ShowUserInterface();
        }
    }
}

/*
 * Runs one round of the classic mode on top of GameFlowController. InitializeGame reads remote
 * settings, hides the UI and preloads the result scene. InitializeAfterPlayerSpawned then builds
 * off-screen arrows for the bots and the rank board, plays a warm-up countdown while players are
 * frozen, and sets gameStarted. Each frame, Update drives the tutorial, the round clock, the
 * time-left popups and the revive window. LateUpdate re-sorts players by follower count, refreshes
 * ranks, markers, arrows and name scales, and checks whether the round is over. EndGame either
 * opens a one-time revive popup or finalises the round with rewards, stats and the chest or result
 * screen.
 */
using Five;
using Albeza;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Follower
{

	public class ClassicFlowController : GameFlowController
	{
		[Header("SFX COMPONENTS")]
		public AudioClip sfxWin;
		public AudioClip sfxLose;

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

		[Header("REVIVE UI COMPONENTS")]
		public RectTransform panelRevive;
		public CanvasGroup canvasGroupPanelRevive;
		public Image iconReviveCircle;
		public RectTransform panelReviveWatchAds;
		public RectTransform panelReviveCoins;
		public TextMeshProUGUI textReviveCoinsAmount;
		/// <summary>
		/// Remaining-time thresholds in seconds, walked in array order by showTimeLeftIndex. The
		/// last entry starts the countdown that stays on screen. The array must hold at least one
		/// value, because UpdateEndTimer reads the current index on every started frame.
		/// </summary>
		public float[] showTimeLeftAt;

		[Header("Kill Announcement")]
		public AudioClip audioClipKill;
		public GameObject killAnnouncementPanel;
		public Image killAnnouncementBackground;
		public TextMeshProUGUI[] killAnnouncementTextTitles;
		public TextMeshProUGUI killAnnouncementTextValue;
		public string[] killAnnouncements;

		[Header("GAME DATA")]
		public int totalFollowersCount = 1000;
		/// <summary>
		/// Overwritten in InitializeGame by the remote value, so the inspector value only counts
		/// until then. UpdateKillToEndGame compares inactive players against this number minus one.
		/// </summary>
		public int totalPlayers = 8;
		/// <summary>
		/// Also overwritten from remote settings in InitializeGame, then counted down to zero by
		/// UpdateGameTimer. It therefore holds the time left, not the round length.
		/// </summary>
		public float gameTimer = 120;
		public float warmUpTimer = 3;
		public float showTimeDuration = 1f;
		/// <summary>
		/// Seconds of started play during which a revive can still be offered. After that,
		/// UpdateReviveTimer clears isRevivable.
		/// </summary>
		public float reviveTimer = 20;
		public int reviveByCoinsAmount = 20;

		private Player player;
		private List<Player> allPlayers;
		List<Player> allPlayersSortByScore;
		List<NavigationUI> allNavigationUI;
		List<GameObject> allInstantiatedObject;

		/// <summary>
		/// Index into showTimeLeftAt of the next threshold to check. It stops advancing at the last
		/// entry.
		/// </summary>
		private int showTimeLeftIndex = 0;

		private bool gameStarted;
		private bool gameEnded;
		/// <summary>
		/// Set while the revive popup is open so that neither the timeout nor the elimination check
		/// can end the round underneath it. Revive clears it again when a spawn area is free.
		/// </summary>
		private bool gameStopped;
		private bool isPanelTutorialFadingOut;
		private bool isPanelEndTimerFadingOut;
		/// <summary>
		/// True until the revive window times out or a revive has been offered once. Only one offer
		/// is made per round.
		/// </summary>
		private bool isRevivable = true;

		private float warmUpTimerAnimationCounter;
		private float endTimerAnimationCounter;
		/// <summary>
		/// Round length captured at initialisation, used by EndGame to work out seconds played.
		/// </summary>
		private float totalGameTimer;
		private float reviveTimerCounter;
		/// <summary>
		/// Seconds before the revive popup appears and before the win or lose screen opens.
		/// </summary>
		private float endDelay = 1f;

		private bool isWindowReviveClicked;
		private bool shouldShowRewardedAds;

        /// <summary>
        /// Set when the round is closed from the revive popup. The lose sound already played when
        /// the popup opened, so EndGame plays no end sound and adds no delay.
        /// </summary>
        bool bypassEndSoundAndDelay;
		/// <summary>
		/// Kill-announcement sequence kept between calls so that AnnounceKill can complete the
		/// previous one before starting again.
		/// </summary>
		private Sequence sequence;
		/// <summary>
		/// Read from remote settings. When false, EndGame never opens the revive popup.
		/// </summary>
		private bool reviveEnabled;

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
			// Remote value 1 selects separate spawns and 0 selects circle spawns. Any other value
			// makes both SpawnSeparately and SpawnInCircle return false.
			return RemoteVars.Get<int>("player_spawn", "classic") == 1;
		}

		public override bool SpawnInCircle()
		{
			return RemoteVars.Get<int>("player_spawn", "classic") == 0;
		}

		public override int TotalPlayers()
		{
			return totalPlayers;
		}

		public override bool IsSpeedConstant()
		{
			return false;
		}

		public override int TotalFollowers()
		{
			return totalFollowersCount;
		}

		public override void InitializeGame()
		{
			// The base class runs first, then this mode applies its remote overrides on top.
			base.InitializeGame();

			// Starts loading the result scene additively now, so its controller already exists
			// when EndGame later calls it.
			LoadResultScreen();

			this.reviveEnabled = RemoteVars.Get<int>("game_revive", "can_revive") == 1;
			totalPlayers = RemoteVars.Get<int>("total_player_classic", "total_player");
			allPlayers = new List<Player>(totalPlayers);
			allPlayersSortByScore = new List<Player>(totalPlayers);
			// One arrow per other player. UpdatePlayerIndicator and RemoveNavigation index this
			// list as player index minus one.
			allNavigationUI = new List<NavigationUI>(totalPlayers - 1);

			panelEndTimer.gameObject.SetActive(false);

			gameTimer = RemoteVars.Get<float>("game_time_classic", "time");
            // Rounds up so a fractional start shows the next whole second, e.g. 119.2 seconds is
            // shown as 120.
            textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));
			textWarmUpTimer.text = warmUpTimer.Format();
			// Panels start at zero scale and zero alpha so the later DOTween sequences can pop
			// them in.
			panelWarmUp.localScale = Vector3.zero;
			canvasGroupWarmUp.alpha = 0;

			panelTutorial.localScale = Vector3.zero;
			canvasGroupTutorial.alpha = 0;
			iconArrow.localScale = Vector3.zero;
			canvasGroupArrow.alpha = 0;
			iconHand.localScale = Vector3.zero;
			canvasGroupHand.alpha = 0;

			panelRevive.localScale = Vector3.zero;
			canvasGroupPanelRevive.alpha = 0;
			this.textReviveCoinsAmount.text = this.reviveByCoinsAmount.Format();
			Debug.Log("!$! InitializeGame ====================="+ textReviveCoinsAmount.text);
			totalGameTimer = gameTimer;
		}

		public override void InitializeAfterPlayerSpawned(Player player, List<Player> allPlayers)
		{
			StartCoroutine(InitializeAfterPlayerSpawnedCoroutine(player, allPlayers));
		}

		IEnumerator InitializeAfterPlayerSpawnedCoroutine(Player player, List<Player> allPlayers)
		{
			Debug.Log($"!$! ClassicFlowController InitializeAfterPlayerSpawnedCoroutine ===========================");
			/// Setup the data
			this.allPlayers = allPlayers;
			this.player = player;

			/// Setup Navigation
			for (int i = 0; i < allPlayers.Count; i++)
			{
				Player p = allPlayers[i];
				if (p.IsBot)
				{
					NavigationUI navigationUI = Instantiate(navigationPrefab).GetComponent<NavigationUI>();
					if (navigationUI != null)
					{
						navigationUI.transform.SetParent(panelPlayerNavigation);
						navigationUI.transform.localScale = Vector3.one;
						navigationUI.Init(p.PlayerName, p.radiusColor);
						allNavigationUI.Add(navigationUI);

						if (OnInstantiatedGameObjectEvent != null)
						{
							OnInstantiatedGameObjectEvent.Invoke(navigationUI.gameObject);
						}
					}
				}

				// Size-up and size-down banners are wired only for the human player. Kill
				// listeners go on every player so that any killed bot loses its arrow.
				if (!p.IsBot)
				{
					p.OnLevelUp.AddListener(ShowSizeUp);
					p.OnLevelDown.AddListener(ShowSizeDown);
				}

				p.OnKilled.AddListener(RemoveNavigation);
			}

			/// Disable all players
			DisableAllPlayerFunctionality();

			/// Setup Ranking
			for (int i = 0; i < topRanks.Length; i++)
			{
				RankUI rank = topRanks[i];
				rank.gameObject.SetActive(false);

				// When there are fewer players than rank slots, the first extra slot is hidden and
				// the loop stops. The initial board uses spawn order, since no sort has run yet.
				if (i >= allPlayers.Count)
				{
					break;
				}

				rank.Initialize();
				rank.gameObject.SetActive(true);
				rank.Set(i + 1, allPlayers[i].FollowersCount, allPlayers[i].PlayerName, allPlayers[i].IsBot, allPlayers[i].RankColor);
				rank.IsShowing = true;
			}

			playerRank.Initialize();
			// The separate row for the human is hidden at first. UpdateRank shows it only when the
			// human falls outside the top slots.
			playerRank.Hide(true);

			// Start show ui
			Sequence sequence = DOTween.Sequence();
			sequence.Insert(0, panelWarmUp.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
			sequence.Insert(0, canvasGroupWarmUp.DOFade(1, 0.1f));

			Sequence tutorialSequence = DOTween.Sequence();
			tutorialSequence.Insert(0.05f, panelTutorial.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
			tutorialSequence.Insert(0.05f, canvasGroupTutorial.DOFade(1, 0.1f));
			tutorialSequence.Insert(0.1f, iconArrow.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
			tutorialSequence.Insert(0.1f, canvasGroupArrow.DOFade(1, 0.1f));
			tutorialSequence.Insert(0.15f, iconHand.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
			tutorialSequence.Insert(0.15f, canvasGroupHand.DOFade(1, 0.1f));
				

			// Runs once per frame, showing the whole second rounded up. A start of 3 shows 3, then
			// 2, then 1. The field itself is consumed and ends at zero or below.
			while (warmUpTimer > 0)
			{
				textWarmUpTimer.text = Mathf.CeilToInt(warmUpTimer).Format();

				warmUpTimer -= Time.deltaTime;
				warmUpTimerAnimationCounter += Time.deltaTime;
				// Adds up frame time and plays one squash-and-stretch pulse each time a full
				// second has passed. Subtracting 1 keeps the remainder, so pulses stay on
				// whole-second steps.
				if (warmUpTimerAnimationCounter >= 1)
				{
					warmUpTimerAnimationCounter--;
					textWarmUpTimer.transform.DOScale(new Vector2(1.2f, 0.8f), 0.05f).OnComplete(() =>
					{
						textWarmUpTimer.transform.DOScale(new Vector2(0.8f, 1.2f), 0.05f).OnComplete(() =>
						{
							textWarmUpTimer.transform.DOScale(1, 0.05f);
						});
					});
				}

				yield return null;
			}
			textWarmUpTimer.text = "0";
				
			// Start fade out the timer
			Sequence endSequence = DOTween.Sequence();
			endSequence.Insert(0, panelWarmUp.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
			endSequence.Insert(0, canvasGroupWarmUp.DOFade(0, 0.1f));

			// Enable all player functionality
			gameStarted = true;

			if(OnGameStartedEvent != null)
			{
				OnGameStartedEvent.Invoke();
			}
				
			EnableAllPlayerFunctionality();
		}

		public override void SetAllInstantiatedObject(List<GameObject> allInstantiatedObject)
		{
			this.allInstantiatedObject = allInstantiatedObject;
		}

		void DisableAllPlayerFunctionality()
		{
			for (int i = 0; i < allPlayers.Count; i++)
			{
				allPlayers[i].DisableAllFunctionality();
			}
		}

		void EnableAllPlayerFunctionality()
		{
			for (int i = 0; i < allPlayers.Count; i++)
			{
				allPlayers[i].EnableAllFunctionality();
			}
		}

		void Update()
		{
			// The order is tutorial, then clock, end-timer popups and revive window. The clock may
			// call EndGame, which depends on the sort made by the previous LateUpdate.
			UpdateTutorialState();
			UpdateGameTimer();
			UpdateEndTimer();
			UpdateReviveTimer();
		}

		void UpdateTutorialState()
		{
			// The flag makes the fade-out run only once, on the first press after the round has
			// started. Presses during warm-up are ignored.
			if (isPanelTutorialFadingOut)
			{
				return;
			}

			if (Input.GetMouseButton(0))
			{
				if (gameStarted)
				{
					isPanelTutorialFadingOut = true;
					Sequence sequence = DOTween.Sequence();
					sequence.Insert(0, panelTutorial.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
					sequence.Insert(0, canvasGroupTutorial.DOFade(0, 0.1f));
				}
			}
		}

		void UpdateGameTimer()
		{
			if (!gameStarted)
			{           
				return;
			}

			if (gameEnded)
			{
				return;
			}

			// Clamped at zero so the display never shows negative time. EndGame is not called
			// while the revive popup has the round stopped.
			gameTimer = Mathf.Max(0, gameTimer - Time.deltaTime);
			textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));
			if (gameTimer <= 0)
			{
				if (!gameStopped)
				{
					EndGame(false);
				}
			}
		}

		void UpdateEndTimer()
		{
			if (!gameStarted)
			{
				return;
			}

			// Only one threshold can be passed per frame. For thresholds {60, 30, 10}, the popup
			// flashes at 60 and 30 seconds left. From 10 seconds on, the index stays at 2, so this
			// branch runs every frame with a countdown that stays on screen.
			if (gameTimer <= showTimeLeftAt[showTimeLeftIndex])
			{
				bool isLastEndTimer = false;
				if (showTimeLeftIndex == showTimeLeftAt.Length - 1)
				{
					isLastEndTimer = true;
				}

				if (showTimeLeftIndex + 1 < showTimeLeftAt.Length)
				{
					showTimeLeftIndex++;
				}

				if (!isLastEndTimer)
				{
					// If the previous flash is still visible when a threshold is crossed, the
					// index still advances but no new popup is shown for it.
					if (!panelEndTimer.gameObject.activeSelf)
					{
						panelEndTimer.gameObject.SetActive(true);
						textEndTimer.text = Mathf.CeilToInt(gameTimer).Format() + "s";
						panelEndTimer.transform.localScale = Vector3.zero;
						canvasGroupEnd.alpha = 0;

						Sequence sequence = DOTween.Sequence();
						sequence.Insert(0, panelEndTimer.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
						sequence.Insert(0, canvasGroupEnd.DOFade(1, 0.1f));
						// Shows for 0.3 seconds, holds for showTimeDuration, then shrinks. The
						// panel is deactivated on completion, which lets the next threshold show
						// it again.
						sequence.AppendInterval(showTimeDuration);
						sequence.Append(panelEndTimer.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
						sequence.Append(canvasGroupEnd.DOFade(0, 0.1f));
						sequence.OnComplete(() =>
						{
							panelEndTimer.gameObject.SetActive(false);
						});
					}
				}
				else
				{
					if (!panelEndTimer.gameObject.activeSelf)
					{
						panelEndTimer.gameObject.SetActive(true);
						panelEndTimer.transform.localScale = Vector3.zero;
						canvasGroupEnd.alpha = 0;

						Sequence sequence = DOTween.Sequence();
						sequence.Insert(0, panelEndTimer.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
						sequence.Insert(0, canvasGroupEnd.DOFade(1, 0.1f));
					}

					textEndTimer.text = Mathf.CeilToInt(gameTimer).Format() + "s";
					endTimerAnimationCounter += Time.deltaTime;
					if (endTimerAnimationCounter >= 1)
					{
						endTimerAnimationCounter--;
						textEndTimer.transform.DOScale(new Vector2(1.2f, 0.8f), 0.05f).OnComplete(() =>
						{
							textEndTimer.transform.DOScale(new Vector2(0.8f, 1.2f), 0.05f).OnComplete(() =>
							{
								textEndTimer.transform.DOScale(1, 0.05f);
							});
						});
					}
				}
			}

			// When time runs out, the end-timer panel shrinks after a 1-second delay, and the flag
			// keeps this from restarting every frame.
			if (gameTimer <= 0)
			{
				if (!isPanelEndTimerFadingOut)
				{
					isPanelEndTimerFadingOut = true;
					Sequence sequence = DOTween.Sequence();
					sequence.Insert(1, panelEndTimer.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
					sequence.Insert(1, canvasGroupEnd.DOFade(0, 0.1f));
				}
			}
		}

		void UpdateReviveTimer()
		{
			if (!gameStarted)
			{
				return;
			}

			if (gameEnded)
			{
				return;
			}

			if (!isRevivable)
			{
				return;
			}

			reviveTimerCounter += Time.deltaTime;
			// Counts only started, unfinished frames. After reviveTimer seconds, for example 20, a
			// death ends the round without the revive popup.
			if (reviveTimerCounter >= reviveTimer)
			{
				// Revive timer reached
				isRevivable = false;
			}
		}

		void LateUpdate()
		{
			// UpdateRank must run first, because the marker update and the end-of-round check read
			// the list it has just re-sorted.
			UpdateRank();
			UpdateRankMesh();
			UpdatePlayerIndicator();
			UpdateKillCount();
			UpdateKillToEndGame();

			UpdatePlayerNameScale();
		}

		void UpdateRank()
		{
			if (!gameStarted)
			{
				return;
			}

			// Rebuilt from allPlayers every frame, then bubble-sorted by follower count, highest
			// first. Swaps happen only on strictly fewer followers, so equal counts keep their
			// allPlayers order.
			allPlayersSortByScore.Clear();
			for (int i = 0; i < allPlayers.Count; i++)
			{
				allPlayersSortByScore.Add(allPlayers[i]);
			}

			Player tempPlayer = null;
			for (int i = 0; i < allPlayersSortByScore.Count; i++)
			{
				for (int j = 0; j < allPlayersSortByScore.Count - 1; j++)
				{
					if (allPlayersSortByScore[j].FollowersCount < allPlayersSortByScore[j + 1].FollowersCount)
					{
						tempPlayer = allPlayersSortByScore[j + 1];
						allPlayersSortByScore[j + 1] = allPlayersSortByScore[j];
						allPlayersSortByScore[j] = tempPlayer;
					}
				}
			}

			bool isPlayerIncluded = false;

			// Reads one sorted player per rank slot, so there must be at least as many players as
			// topRanks entries. Slots for players that are no longer active are hidden but still
			// updated.
			for (int i = 0; i < topRanks.Length; i++)
			{
				RankUI rank = topRanks[i];

				// Sort player out when he/she get eat
				if (!allPlayersSortByScore[i].gameObject.activeSelf)
				{
					if (rank.IsShowing)
					{
						rank.Hide();
					}
				}
				else
				{
					if (!rank.IsShowing)
					{
						rank.Show();
					}
				}

				rank.Set(i + 1, allPlayersSortByScore[i].FollowersCount, allPlayersSortByScore[i].PlayerName,allPlayersSortByScore[i].IsBot, allPlayersSortByScore[i].RankColor);

				if (!allPlayersSortByScore[i].IsBot)
				{
					isPlayerIncluded = true;
				}
			}

			// When no human is in the top slots, the extra row shows the human's true place, e.g.
			// sorted index 9 shows rank 10. It is hidden while the human is inactive.
			if (!isPlayerIncluded)
			{
				int index = allPlayersSortByScore.IndexOf(player);
				playerRank.Set(index + 1, player.FollowersCount, player.PlayerName, player.IsBot, player.RankColor);
				if (player.gameObject.activeSelf)
				{
					if (!playerRank.IsShowing)
					{
						playerRank.Show();
					}
				}
				else
				{
					if (playerRank.IsShowing)
					{
						playerRank.Hide();
					}
				}
			}
			else
			{
				if (playerRank.IsShowing)
				{
					playerRank.Hide();
				}
			}
		}

		void UpdateRankMesh()
		{
			if (!gameStarted)
			{
				return;
			}

			if (allPlayersSortByScore.Count <= 0)
			{
				return;
			}

			if (player == null)
			{
				return;
			}

			int level = player.CurrentLevel;
			for (int i = 0; i < allPlayersSortByScore.Count; i++)
			{
				Player p = allPlayersSortByScore[i];
				// The leader gets a trophy once above level 0. Anyone else with a higher level
				// than the human is marked with a skull, and everyone else has both markers
				// hidden.
				if (i == 0 && p.CurrentLevel > 0)
				{
					p.ShowTrophy();
				}
				else
				{
					if (p.CurrentLevel > level)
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
		}

		void UpdatePlayerIndicator()
		{
			if (!gameStarted)
			{
				return;
			}

			for (int i = 0; i < allPlayers.Count; i++)
			{
				Player p = allPlayers[i];
				if (p == null)
				{
					continue;
				}

				if (!p.gameObject.activeSelf)
				{
					continue;
				}

				// Skips the human. Arrows are looked up with the same index-minus-one mapping
				// built at spawn time.
				if (p != player)
				{
					NavigationUI navigationUI = allNavigationUI[i - 1];

					if (!p.IsOnScreen)
					{
						Vector3 viewportPoint = CameraController.Instance.MainCamera.WorldToViewportPoint(p.transform.position);
						if (viewportPoint.z <= 0)
						{
							// Points behind the camera project mirrored, so negating the point
							// makes the arrow point toward the player's real side.
							viewportPoint *= -1;
						}

						// Maps the viewport point to a centre-relative vector, then scales it so
						// its larger component is ±0.4 before re-centring. Example: viewport (1.5,
						// 0.75) becomes (2, 0.5), divided by 5 gives (0.4, 0.1), and adding 0.5
						// gives (0.9, 0.6) near the right edge.
						Vector2 delta = new Vector2(viewportPoint.x - 0.5f, viewportPoint.y - 0.5f) * 2;
						float highestValue = Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y));

						delta /= (highestValue * 2.5f);
						delta += new Vector2(0.5f, 0.5f);

						navigationUI.transform.position = CameraController.Instance.MainCamera.ViewportToScreenPoint(delta);

						// Only the z angle of this look rotation is kept, so the arrow turns in
						// the screen plane while keeping its own x and y tilt.
						Quaternion quat = Quaternion.LookRotation(viewportPoint, Vector3.forward);
						navigationUI.transform.rotation = Quaternion.Euler(navigationUI.transform.rotation.eulerAngles.x, navigationUI.transform.rotation.eulerAngles.y, quat.eulerAngles.z);
						navigationUI.gameObject.SetActive(true);
					}
					else
					{
						navigationUI.gameObject.SetActive(false);
					}
				}
			}
		}

		void UpdateKillCount()
		{
			if (player == null)
			{
				return;
			}

			// The localized prefix and the human's kill count are rebuilt every LateUpdate.
			textKillCount.text = $"淘汰 : {player.killCount.Format()}";
		}

		void UpdateKillToEndGame()
		{
			if (gameEnded)
			{
				return;
			}

			if (gameStopped)
			{
				return;
			}

			if (allPlayers.Count <= 0)
			{
				return;
			}

			bool isGameEnd = false;
			bool shouldBypassRevive = true;
			// A dead human ends the round with the revive offer still allowed. When all others are
			// out, the round ends with the revive bypassed.
			if (!player.gameObject.activeSelf)
			{
				shouldBypassRevive = false;
				isGameEnd = true;
			}

			int inactivePlayerCount = 0;
			for (int i = 0; i < allPlayers.Count; i++)
			{
				if (!allPlayers[i].gameObject.activeSelf)
				{
					inactivePlayerCount++;
				}
			}
			// Counts against totalPlayers. With 8 players, 7 inactive players means only one is
			// left, which ends the round.
			if(inactivePlayerCount == (totalPlayers - 1))
			{
				isGameEnd = true;
			}

			if (isGameEnd)
			{
				EndGame(shouldBypassRevive);
			}
		}

		void UpdatePlayerNameScale()
		{
			if (!gameStarted)
			{
				return;
			}

			for (int i = 0; i < allPlayers.Count; i++)
			{
				if (allPlayers[i] != player)
				{
					// Scales each other player's name by the human's size over theirs. With a
					// human at scale 2, another player at scale 1 and the human's name at scale
					// 0.5, the other player's name is set to 1.0.
					float textNameScale = player.textName.transform.localScale.x * (player.transform.localScale.x / allPlayers[i].transform.localScale.x);
					float textNameBackgroundScale = player.backgroundName.transform.localScale.x * (player.transform.localScale.x / allPlayers[i].transform.localScale.x);
					allPlayers[i].textName.transform.localScale = textNameScale * Vector3.one;
					allPlayers[i].backgroundName.transform.localScale = textNameBackgroundScale * Vector3.one;
				}
			}
		}

		void ShowSizeUp()
		{
			iconSizeUp.transform.localScale = Vector3.zero;
			canvasGroupSizeUp.alpha = 0;
			iconSizeUp.gameObject.SetActive(true);

			Sequence sequence = DOTween.Sequence();
			sequence.Insert(0, iconSizeUp.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack));
			sequence.Insert(0, canvasGroupSizeUp.DOFade(1, 0.25f));
			// Lengthens the sequence to 2.5 seconds. The inserts at 1.1 seconds then grow the icon
			// to 1.5 and fade it out within that span.
			sequence.AppendInterval(2f);
			sequence.Insert(1.1f, iconSizeUp.DOScale(1.5f, 0.5f));
			sequence.Insert(1.1f, canvasGroupSizeUp.DOFade(0, 0.25f));
		}

		void ShowSizeDown()
		{
			iconSizeDown.transform.localScale = Vector3.zero;
			canvasGroupSizeDown.alpha = 0;
			iconSizeDown.gameObject.SetActive(true);

			Sequence sequence = DOTween.Sequence();
			sequence.Insert(0, iconSizeDown.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack));
			sequence.Insert(0, canvasGroupSizeDown.DOFade(1, 0.25f));
			sequence.AppendInterval(2f);
			sequence.Insert(1.1f, iconSizeDown.DOScale(1.5f, 0.5f));
			sequence.Insert(1.1f, canvasGroupSizeDown.DOFade(0, 0.25f));
		}

		void RemoveNavigation(Player killedPlayer)
		{
			if (allPlayers.Count <= 0)
			{
				return;
			}

			// The human has no arrow, and a human death is handled by UpdateKillToEndGame instead.
			if (killedPlayer == player)
			{
				return;
			}

			int index = allPlayers.IndexOf(killedPlayer);
			if(index != -1)
			{
				// A kill of a player not in allPlayers gives -1 and is skipped.
				allNavigationUI[index - 1].gameObject.SetActive(false);
			}
		}

        public void AnnounceKill(int count, string killedPlayerName)
        {
			Debug.Log("!$! ClassicFlowController AnnounceKill ===========================");
            float animationDuration = 0.25f;
            AudioManager.Instance.Play(audioClipKill);

            Utility.SetToTransparent(killAnnouncementBackground);
            foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
            {
                Utility.SetToZeroScale(textMesh.rectTransform);
                // The count selects a title, 1 for the first entry. It must lie between 1 and the
                // length of killAnnouncements.
                textMesh.text = killAnnouncements[count - 1];
            }

            Utility.SetToTransparent(killAnnouncementTextValue);
            killAnnouncementTextValue.text = "厉害啦" + killedPlayerName;

            float totalSequenceDelay = 0;
			// Completing the running announcement jumps it to its final hidden state before the
			// elements are reset and rebuilt. A rapid second kill therefore restarts cleanly.
			if(sequence != null)
			{
				sequence.Complete();
			}
			sequence = DOTween.Sequence();
            // Timeline: background fade 0 to 0.25 seconds, titles overshoot to 1.2 by 0.375,
            // settle to 1 while the value fades in, hold, then titles and value shrink at 2.5 and
            // the background fades out from 2.625 to 2.875.
            sequence.Insert(totalSequenceDelay, Utility.Show(killAnnouncementBackground.gameObject, killAnnouncementBackground.DOFade(1, animationDuration)));
            totalSequenceDelay += animationDuration;

            foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
            {
                sequence.Insert(totalSequenceDelay, Utility.Show(textMesh.gameObject, textMesh.rectTransform.DOScale(1.2f, animationDuration / 2f)));
            }
            totalSequenceDelay += animationDuration / 2f;

            foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
            {
                sequence.Insert(totalSequenceDelay, Utility.Show(textMesh.gameObject, textMesh.rectTransform.DOScale(1f, animationDuration / 2f)));
            }
            sequence.Insert(totalSequenceDelay, Utility.Show(killAnnouncementTextValue.gameObject, killAnnouncementTextValue.DOFade(1f, animationDuration)));

            totalSequenceDelay += animationDuration / 2f;

            // Keep the announcement on screen before hiding it
            totalSequenceDelay += 2f;

            foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
            {
                sequence.Insert(totalSequenceDelay, Utility.Hide(textMesh.gameObject, textMesh.rectTransform.DOScale(0f, animationDuration / 2f)));
            }
            sequence.Insert(totalSequenceDelay, Utility.Hide(killAnnouncementTextValue.gameObject, killAnnouncementTextValue.DOFade(0f, animationDuration / 2f)));
            totalSequenceDelay += animationDuration / 2f;

            sequence.Insert(totalSequenceDelay, Utility.Hide(killAnnouncementBackground.gameObject, killAnnouncementBackground.DOFade(0, animationDuration)));
            totalSequenceDelay += animationDuration;
        }

        public void HideKillAnnouncement()
        {
			StartCoroutine(HideKillAnnouncementCoroutine());
        }

        public IEnumerator HideKillAnnouncementCoroutine()
        {
			Debug.Log("!$! ClassicFlowController HideKillAnnouncementCoroutine =====================================");
			float animationDuration = 0.25f;
	        float totalSequenceDelay = 0;
	        // After a 2-second wait, plays the same hide steps that end AnnounceKill: titles and
	        // value at once, then the background after 0.125 seconds.
	        yield return new WaitForSeconds(2f);
	        Sequence sequence = DOTween.Sequence();
	        foreach (TextMeshProUGUI textMesh in killAnnouncementTextTitles)
	        {
				sequence.Insert(totalSequenceDelay, Utility.Hide(textMesh.gameObject, textMesh.rectTransform.DOScale(0f, animationDuration / 2f)));
	        }
	        sequence.Insert(totalSequenceDelay, Utility.Hide(killAnnouncementTextValue.gameObject, killAnnouncementTextValue.DOFade(0f, animationDuration / 2f)));
						totalSequenceDelay += animationDuration / 2f;

	        sequence.Insert(totalSequenceDelay, Utility.Hide(killAnnouncementBackground.gameObject, killAnnouncementBackground.DOFade(0, animationDuration)));
						totalSequenceDelay += animationDuration;
        }

        void CloseRevivePopup(Action callback)
		{
			// Kills tweens still running on the popup, such as its own pop-in, so the close
			// animation is not fought by them. The callback fires when the 0.25-second fade ends.
			panelRevive.DOKill();
			canvasGroupPanelRevive.DOKill();

			panelRevive.DOScale(0, 0.25f).SetEase(Ease.InBack);
			canvasGroupPanelRevive.DOFade(0, 0.25f).OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
		}

		public void OnReviveByAdsClicked()
		{
			// Marking the popup as clicked stops its countdown from choosing "no thanks" by
			// itself. Input stays disabled until the close animation has finished.
			isWindowReviveClicked = true;
			AlbezaController.Instance.DisableInput();
			// Only records the choice. The flag is passed to the result screen later, while Revive
			// runs as soon as the popup closes.
			shouldShowRewardedAds = true;
			CloseRevivePopup(() =>
			{
				AlbezaController.Instance.EnableInput();
				Revive();
			});
		}

		public void OnReviveByCoinClicked()
		{
			// With too few coins, the popup stays open and its countdown keeps running. Otherwise
			// the coins are deducted before the revive is attempted.
			if (UserData.Coins < reviveByCoinsAmount)
			{
				MNPopup popup = new MNPopup("Oops!", "Not enough coins!");
				popup.AddAction("Ok", delegate { });
				popup.Show();
			}
			else
			{
				isWindowReviveClicked = true;
				AlbezaController.Instance.DisableInput();
				UserData.AddCoins(-reviveByCoinsAmount);
				CloseRevivePopup(() =>
				{
					AlbezaController.Instance.EnableInput();
					Revive();
				});
			}
		}

		public void OnReviveNoThanksClicked()
		{
			isWindowReviveClicked = true;
			AlbezaController.Instance.DisableInput();
			CloseRevivePopup(() =>
			{
				AlbezaController.Instance.EnableInput();
                // Set before EndGame so that no second lose sound plays and the result appears
                // without delay.
                bypassEndSoundAndDelay = true;
				EndGame(true);
			});
		}

		/// <summary>
		/// Tries spawn areas in order and revives at the first with no Player-layer collider
		/// inside; if none is free, the player stays down and the round ends.
		/// </summary>
		public void Revive()
		{
			List<LevelController.PlayerSpawnerPosition> playersSpawnerPosition = new List<LevelController.PlayerSpawnerPosition>(SceneSingleton<LevelController>.Instance.playersSpawnerPosition);
			// Used only to learn whether anything overlaps a spawn area, so its size just caps how
			// many hits are written.
			Collider[] colliders = new Collider[totalPlayers];

			int layerMask = LayerMask.GetMask("Player");

			for (int i = 0; i < playersSpawnerPosition.Count; i++)
			{
				LevelController.PlayerSpawnerPosition spawnerPosition = playersSpawnerPosition[i];
				int overlapCount = Physics.OverlapSphereNonAlloc(spawnerPosition.center, spawnerPosition.radius, colliders, layerMask);
				if(overlapCount == 0)
				{
					player.Revive(spawnerPosition.center);
					// Clearing the stop flag lets the clock and the elimination check run again
					// for the revived player.
					gameStopped = false;
					break;
				}
			}

			// If the round ended while the popup was open, or no spawn area was free, it is closed
			// out without offering another revive.
			if (gameEnded || gameStopped)
			{
				bypassEndSoundAndDelay = true;
				EndGame(true);
			}
		}

		void EndGame(bool bypassRevive)
		{
			// Returns without effect before the round starts, after it ends, before the first
			// sort, or with no human player. Repeat calls are therefore harmless.
			if (!gameStarted)
			{
				return;
			}

			if (gameEnded)
			{
				return;
			}

			if (allPlayersSortByScore.Count <= 0)
			{
				return;
			}

			if (player == null)
			{
				return;
			}

			if (isRevivable)
			{
				if (!bypassRevive && reviveEnabled)
				{
					Debug.Log("!$! ClassicFlowController EndGame ==========================================");
                    AudioManager.Instance.Play(sfxLose);
                    // gameStopped blocks UpdateKillToEndGame and the timeout from calling EndGame
                    // again while the popup is open; Revive clears it when a free spawn point is
                    // found, and otherwise ends the round.
                    gameStopped = true;
					isRevivable = false;
					// The popup appears after endDelay, then a 5-second linear tween drains the
					// circle. With 2.5 seconds left, the fill is 0.5. If no button was pressed by
					// the end, "no thanks" is chosen automatically.
					float duration = 5;
					float startDuration = duration;
					panelRevive.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(endDelay);
					canvasGroupPanelRevive.DOFade(1, 0.25f).SetDelay(endDelay).OnComplete(() =>
					{
						DOTween.To(() => duration, x => duration = x, 0, duration).SetEase(Ease.Linear).OnUpdate(() =>
						{
							iconReviveCircle.fillAmount = duration / startDuration;
						}).OnComplete(() =>
						{
							if (!isWindowReviveClicked)
							{
								OnReviveNoThanksClicked();
							}
						});
					});
					// Returning here leaves the round open. It is finished later through Revive or
					// the "no thanks" path.
					return;
				}
			}

			SceneSingleton<MissionManager>.Instance.PlayGame();
			if (HolidayEventController.Instance != null && HolidayEventController.Instance.IsActive)
			{
				HolidayEventController.Instance.MissionPlayGame(SceneSingleton<GameController>.Instance.CurrentPlayer.HighestFollowerCount);
				HolidayEventController.Instance.MissionPlayGameDifferentSkin(SceneSingleton<GameController>.Instance.CurrentPlayerSkinId);
				HolidayEventController.Instance.MissionPlayGameDifferentCircle(SceneSingleton<GameController>.Instance.CurrentPlayerColorId);
			}

			// The human's placement is the first non-bot in the sort as last rebuilt by
			// UpdateRank, counted from 1. It stays 0 when no non-bot is found.
			int rank = 0;
			Player[] allPlayersSortedByFollowers = allPlayersSortByScore.ToArray();
			for (int i = 0; i < allPlayersSortedByFollowers.Length; i++)
			{
				if (!allPlayersSortedByFollowers[i].IsBot)
				{
					rank = i + 1;
					if (i == 0)
					{
						SceneSingleton<MissionManager>.Instance.PlayerRankFirst();
						if (HolidayEventController.Instance != null && HolidayEventController.Instance.IsActive)
						{
							HolidayEventController.Instance.MissionWin(gameTimer);
						}
					}
					else
					{
						if (HolidayEventController.Instance != null && HolidayEventController.Instance.IsActive)
						{
							HolidayEventController.Instance.MissionLose();
						}
					}
					break;
				}
			}

			// Defaults of 1 experience and 2 coins apply to any placement past the listed cases,
			// and also when no non-bot is found.
			int experienceGain = 1;
			int coinGain = 2;
			for (int i = 0; i < allPlayersSortedByFollowers.Length; i++)
			{
				if (!allPlayersSortedByFollowers[i].IsBot)
				{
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
			}

			// buff: active for 10 minutes after the buff button is pressed
			long buffStartTimeTicks = SecurePrefs.GetLong("user_buff_start");
			if (buffStartTimeTicks > 0)
			{
				if (DateTime.UtcNow.Ticks - buffStartTimeTicks < (10 * 60 * 1000 * 10000L))// 10 min, 60 s, 1000 ms, 10000 ticks
				{
					// Adds a quarter using integer division. Twenty becomes 25, while 3 stays 3
					// because 3 / 4 is 0.
					experienceGain = experienceGain + experienceGain / 4;
					coinGain = coinGain + coinGain / 4;
				}
				else
				{
					//qua thoi gian buff thi reset ve 0
					SecurePrefs.SetLong("user_buff_start", 0);
					AlbezaController.Instance.SaveProgress();
				}
			}

			bool playerIsWin = false;
			// With time left, the round ended by eliminations, so surviving counts as a win. At
			// timeout, only leading the sorted list counts as a win.
			if (gameTimer > 0)
			{
				if (player.gameObject.activeSelf)
				{
					playerIsWin = true;
				}
			}
			else
			{
				if (allPlayersSortByScore[0] == player)
				{
					playerIsWin = true;
				}
			}

			if (playerIsWin)
			{
				SecurePrefs.AddInt("win_streak", 1);
				SecurePrefs.SetInt("lose_streak", 0);
			}
			else
			{
				SecurePrefs.AddInt("lose_streak", 1);
				SecurePrefs.SetInt("win_streak", 0);
			}

			if (SecurePrefs.GetLong("user_best_classic_score") < player.FollowersCount)
			{
				SecurePrefs.SetLong("user_best_classic_score", player.FollowersCount);
			}

			//wnr
			int numPlayed = SecurePrefs.AddInt("classic_play", 1);
			int previousWinCount = SecurePrefs.GetInt("acc_classic");

			int winCount = playerIsWin ? previousWinCount + 1 : previousWinCount;
			SecurePrefs.SetInt("acc_classic", winCount);

			// Accumulated wins over the count returned by AddInt. For example, winCount 3 and
			// numPlayed 4 store 0.75, which GetWinRate later returns.
			float winRate = (float)winCount / numPlayed;
			SecurePrefs.SetFloat("wr_classic_play", winRate);

			if (playerIsWin)
			{
				SecurePrefs.AddInt("user_total_win", 1);
			}

			// disable all player
			DisableAllPlayerFunctionality();

			// Set only after stats are written and players disabled. From here, every later
			// EndGame call and the per-frame checks return early.
			gameEnded = true;

			if (OnGameEndedEvent != null)
			{
				OnGameEndedEvent.Invoke(rank);
			}

            SecurePrefs.AddLong("tk_coin", coinGain);
            AlbezaController.Instance.SaveProgress();
            float delay = 0;
			if (!bypassEndSoundAndDelay)
			{
				AudioManager.Instance.Play(playerIsWin ? sfxWin : sfxLose);
				delay = endDelay;
			}

            if (SceneSingleton<GameController>.Instance.ShouldShowChest)
            {
                ShowChestScreen(playerIsWin, experienceGain, coinGain, delay);
            }
            else
            {
                ShowResultScreen(playerIsWin, experienceGain, coinGain, delay, shouldShowRewardedAds);
            }

			Tracker.Instance.Log("player.endGame", Tracker.PayloadBasic(), AppController.PayloadEndGame(coinGain, rank, player.killCount));

			// Rounded down. With a 120-second round and 37.6 seconds left, 82 seconds are logged.
			int playTime = Mathf.FloorToInt(totalGameTimer - gameTimer);
			if (playerIsWin)
			{
				Tracker.Instance.Log("player.battleWin", Tracker.PayloadBasic(), AppController.PayloadBattle(playerIsWin), AppController.PayloadPlaytimeGame(playTime));
			}
			else
			{
				Tracker.Instance.Log("player.battleLose", Tracker.PayloadBasic(), AppController.PayloadBattle(playerIsWin), AppController.PayloadPlaytimeGame(playTime));
			}
		}

		void ShowChestScreen(bool isPlayerWin, int experienceGain, int coinGain, float delay)
		{
			StartCoroutine(ShowChestScreenCoroutine(isPlayerWin, experienceGain, coinGain, delay));
		}

		IEnumerator ShowChestScreenCoroutine(bool isPlayerWin, int experienceGain, int coinGain, float delay)
		{
			yield return Wait.For(delay);

			// The chest scene loads additively and its controller is polled each frame until it
			// exists. Closing the chest then opens the result screen with no further delay.
			SceneManager.LoadScene("Chest", LoadSceneMode.Additive);
			while (SceneSingleton<ChestController>.Instance == null)
			{
				yield return null;
			}

			SceneSingleton<ChestController>.Instance.InitializeAndShow(() =>
			{
				ShowResultScreen(isPlayerWin, experienceGain, coinGain, 0, shouldShowRewardedAds);
			});
		}

		public override float GetWinRate()
		{
			return SecurePrefs.GetFloat("wr_classic_play");
		}

        void ShowResultScreen(bool isPlayerWin, int experienceGain, int coinGain, float delay, bool shouldShowRewarded)
		{
			StartCoroutine(ShowResultScreenCoroutine(isPlayerWin, experienceGain, coinGain, delay, shouldShowRewarded));
		}

        IEnumerator ShowResultScreenCoroutine(bool isPlayerWin, int experienceGain, int coinGain, float delay, bool shouldShowRewarded)
		{
			yield return Wait.For(delay);

            // Uses the controller preloaded by LoadResultScreen, handing it the final sorted
            // players and the objects registered through SetAllInstantiatedObject.
            SceneSingleton<MainController>.Instance.DimBackgroundMusic(false);
			SceneSingleton<ResultClassicController>.Instance.InitializeUserInterface(experienceGain, coinGain, allPlayersSortByScore, allInstantiatedObject, shouldShowRewarded);
			SceneSingleton<ResultClassicController>.Instance.ShowUserInterface();
		}

		void LoadResultScreen()
		{
			Debug.Log("!$! ClassicFlowController LoadResultScreen ===============================");
			StartCoroutine(LoadResultScreenCoroutine());
		}

		IEnumerator LoadResultScreenCoroutine()
		{
			SceneManager.LoadScene("ResultClassic", LoadSceneMode.Additive);
			// Additive loading completes on a later frame, so the singleton is polled until it
			// appears before it is initialised.
			while (SceneSingleton<ResultClassicController>.Instance == null)
			{
				yield return null;
			}

			SceneSingleton<ResultClassicController>.Instance.InitializeUserInterface();
		}
    }
}

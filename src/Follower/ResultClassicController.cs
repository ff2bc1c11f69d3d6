/*
 * Drives the end-of-match results screen. Awake picks one of two layouts from a remote variable,
 * and InitializeUserInterface fills that layout with the match's rank, kills and rewards. The
 * nested panel then animates everything in with a single DOTween sequence. The outer controller
 * holds the actions behind the screen's buttons: rewarded-ad free spin or double reward, their
 * tutorial variants, continue and play again. Each of these credits rewards or saves progress,
 * then fades and swaps additive scenes. The expected order is Awake, then InitializeUserInterface
 * with the match data, then ShowUserInterface, because the scene transitions destroy the objects
 * handed over at initialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Five;
using TMPro;

namespace Follower
{
	/// <summary>
	/// Holds the match data passed to InitializeUserInterface and routes each result-screen action
	/// to the ad, save and scene-loading calls.
	/// </summary>
	public class ResultClassicController : SceneSingleton<ResultClassicController>
	{
		[Header("User Interface")]
		public UserInterface userInterface;

		/// <summary>
		/// Set once in Awake; true selects layout number 2 (TypeTwo), false selects layout 1
		/// (TypeOne).
		/// </summary>
		private bool isUsingNewResult;

		/// <summary>
		/// Stored by InitializeUserInterface and read only by Continue.
		/// </summary>
		private bool shouldShowRewardedAd;

		/// <summary>
		/// Objects created during the match, kept so they can be destroyed before their scenes
		/// unload; stays null until the data-taking InitializeUserInterface overload runs, so both
		/// transitions depend on that call.
		/// </summary>
		private List<GameObject> allInstantiatedGameObject;

        protected override void Awake()
        {
			Debug.Log("!$! ResultClassicController Awake ========================================");

			base.Awake();

			// Only a value of exactly 0 keeps the old layout; any other value, for example 1 or 2,
			// turns the new one on.
			if (RemoteVars.Get<int>("result_classic", "type") == 0)
			{
                isUsingNewResult = false;
			}
			else
			{
				isUsingNewResult = true;
			}
        }

        /// <summary>
        /// Sets the panel up without match data: it only captures original transforms and hides
        /// everything, and type stays 0, so a later Show uses layout one.
        /// </summary>
        public void InitializeUserInterface()
		{
			userInterface.InitializeEmpty();
		}

		/// <summary>
		/// Must run after Awake, because the layout number comes from isUsingNewResult; the player
		/// list is expected sorted by score, since rank is read from list position.
		/// </summary>
		public void InitializeUserInterface(int experienceGain, int coinGain, List<Player> allPlayersSortByScore, List<GameObject> allInstantiatedGameObject, bool shouldShowRewarded)
        {
			Debug.Log("!$! ResultClassicController InitializeUserInterface ===============================");

			this.allInstantiatedGameObject = allInstantiatedGameObject;
			this.shouldShowRewardedAd = shouldShowRewarded;

			// The controller's bool becomes the panel's layout number: new result gives 2, old
			// gives 1.
			int type = isUsingNewResult ? 2 : 1;
			userInterface.Initialize(experienceGain, coinGain, type, allPlayersSortByScore);

			// Calls a static method on a Java class through Unity's Android bridge, then Dispose
			// releases the class handle right after that single call.
			var bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
			bridge.CallStatic("mediaLoadInter");
			bridge.Dispose();
		}

		public void ShowUserInterface()
        {
			Debug.Log("!$! ResultClassicController ShowUserInterface ==========================================");

			// The coroutine runs with its default zero delay, and the animation length returned by
			// the panel's Show is discarded.
			StartCoroutine(ShowUserInterfaceCoroutine());
		}

		/// <summary>
		/// Public so callers can start it with a delay of their own; the panel is shown only after
		/// the wait.
		/// </summary>
		public IEnumerator ShowUserInterfaceCoroutine(float delay = 0f)
		{
			yield return new WaitForSeconds(delay);

			userInterface.Show();
		}

		/// <summary>
		/// Tutorial path for the free spin with no ad: it sets the static flag read on the menu
		/// side, clears the first-gacha pref, saves, and goes to the menu.
		/// </summary>
		public void TutorialFreeSpin()
        {
			MenuController.loadGacha = true;
			// Clearing this pref makes later ShowOne and ShowTwo calls skip the tutorial branch
			// and consider the normal reward button instead.
			SecurePrefs.SetBool("user_first_gacha", false);
			Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
			LoadMenu();
		}

		/// <summary>
		/// Tutorial path for the double reward with no ad: the rewards are credited a second time
		/// in place, for example a coinGain of 50 adds another 50 coins, and the scene stays
		/// loaded.
		/// </summary>
		public void TutorialDoubleReward()
        {
			SecurePrefs.SetBool("user_first_gacha", false);
			Singleton<Albeza.AlbezaController>.Instance.SaveProgress();

			// The overlay is hidden first so the regular reward button, restored to full scale
			// just after, is what the player sees.
			userInterface.HideTutorial();

			// The restored button keeps whatever active state the GameObject.Show helper left it
			// in, because ShowRewardButton only sets the scale.
			userInterface.ShowRewardButton();
			userInterface.SpawnCoins();
			userInterface.SpawnExperience();
		}

		public void FreeSpin()
        {
			// The callback acts only when it receives true; passing "Game" as the second argument
			// is shared with DoubleReward.
			Singleton<Albeza.AlbezaController>.Instance.ShowRewardedAd(success =>
			{
				if (success)
				{
					Singleton<AppController>.Instance.IncrementWatchAdsMission();
					MenuController.loadGacha = true;
					SecurePrefs.SetBool("user_first_gacha", false);
					Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
					LoadMenu();
				}
			}, "Game");
		}

		/// <summary>
		/// Same crediting as TutorialDoubleReward, but it is behind a rewarded ad and leaves the
		/// tutorial and buttons untouched; the callback reads coinGain and experienceGain from the
		/// panel at the moment it fires.
		/// </summary>
		public void DoubleReward()
        {
			Singleton<Albeza.AlbezaController>.Instance.ShowRewardedAd(success =>
			{
				if (success)
				{
					Singleton<AppController>.Instance.IncrementWatchAdsMission();

					SecurePrefs.SetBool("user_first_gacha", false);
					Singleton<Albeza.AlbezaController>.Instance.SaveProgress();

					userInterface.SpawnCoins();
					userInterface.SpawnExperience();
				}
			}, "Game");
		}

		/// <summary>
		/// Input is disabled before the fade starts and re-enabled inside the fade callback, so the
		/// player cannot trigger a second transition while this one is under way.
		/// </summary>
		public void LoadMenu()
		{
			Singleton<Albeza.AlbezaController>.Instance.DisableInput();

			FadeController.Show(() =>
			{
				SceneSingleton<MainController>.Instance.OriginalBackgroundMusic(false);

				Singleton<Albeza.AlbezaController>.Instance.EnableInput();
				// Match objects are destroyed before their scenes unload; the map scene's name
				// comes from the prefs value stored under the user_map_scene_name key.
				DestroyAllObject();
				SceneManager.UnloadSceneAsync(SecurePrefs.GetString("user_map_scene_name"));
				SceneManager.UnloadSceneAsync("Game");
				SceneManager.UnloadSceneAsync("ResultClassic");
				// Menu is added to whatever scenes remain, since this is an additive load and not
				// a replacement.
				SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
			});
		}

		/// <summary>
		/// Both branches record the same watch-ads mission step, and then the method goes to the
		/// menu.
		/// </summary>
		public void Continue()
        {
			Debug.Log("!$! ResultClassicController Continue ==========================");

			if (shouldShowRewardedAd && Singleton<Albeza.AlbezaController>.Instance.IsRewardedAdAvailable)
			{
				Singleton<AppController>.Instance.IncrementWatchAdsMission();
			}
			else
			{
				Singleton<AppController>.Instance.IncrementWatchAdsMission();
			}
			LoadMenu();
		}

		/// <summary>
		/// Used by both scene transitions on the list passed to InitializeUserInterface; null
		/// entries are stepped over by advancing the index.
		/// </summary>
		public void DestroyAllObject()
		{
			int i = 0;

			while (i < allInstantiatedGameObject.Count)
			{
				if (allInstantiatedGameObject[i] != null)
				{
					Destroy(allInstantiatedGameObject[i]);
					allInstantiatedGameObject.RemoveAt(0);
				}
				else
                {
					i++;
				}
			}
		}

		/// <summary>
		/// Records a watch-ads mission step and reloads the match through the same fade used for
		/// the menu.
		/// </summary>
		public void PlayAgain()
        {
			Debug.Log("!$! ResultClassicController PlayAgain ============================");

			Singleton<AppController>.Instance.IncrementWatchAdsMission();

			ReloadGame();
		}

		/// <summary>
		/// Mirrors LoadMenu's teardown, but it loads Game back additively and does not restore the
		/// background music.
		/// </summary>
		private void ReloadGame()
		{
			Singleton<Albeza.AlbezaController>.Instance.DisableInput();

			FadeController.Show(() =>
			{
				Singleton<Albeza.AlbezaController>.Instance.EnableInput();
				DestroyAllObject();
				SceneManager.UnloadSceneAsync(SecurePrefs.GetString("user_map_scene_name"));
				SceneManager.UnloadSceneAsync("Game");
				SceneManager.UnloadSceneAsync("ResultClassic");
				SceneManager.LoadScene("Game", LoadSceneMode.Additive);
			});
		}

		#region User Interface
		/// <summary>
		/// The panel's background, animationDuration, initialized and originalColorBackground come
		/// from BaseUserInterfacePanel; it is Serializable so its references are assigned in the
		/// inspector under the controller.
		/// </summary>
		[Serializable]
		public class UserInterface : BaseUserInterfacePanel
		{
			[Header("Top Bar")]
			public RectTransform topBar;
			public PanelExperience playerExperience;
			public RectTransform playerCoin;
			/// <summary>
			/// Only one of the two layout roots is active after Show, and it is chosen by type.
			/// </summary>
			public TypeOne typeOne;
			public TypeTwo typeTwo;

			[Header("Bottom Bar")]
			public RectTransform buttonFreeSpin;
			public RectTransform buttonDoubleReward;
			public RectTransform buttonContinue;
			public RectTransform buttonPlayAgain;
			public GameObject tutorial;
			public CanvasGroup overlayTutorial;
			public RectTransform buttonFreeSpinTutorial;
			public RectTransform buttonDoubleRewardTutorial;
			public RectTransform iconHand;
			
			/// <summary>
			/// Original transform values are captured in Initialize before each element is
			/// collapsed, and the Show tweens grow or move the elements back to them.
			/// </summary>
			protected Vector3 originalPositionTopBar;
			protected Vector3 originalScaleButtonFreeSpin;
			protected Vector3 originalScaleButtonContinue;
			protected Vector3 originalScaleButtonPlayAgain;
			protected Vector3 originalScaleButtonDoubleReward;
			
			/// <summary>
			/// A value of 2 selects TypeTwo; any other value, including the default 0, selects
			/// TypeOne.
			/// </summary>
			protected int type;
			/// <summary>
			/// These defaults apply only if SpawnCoins or SpawnExperience run before the
			/// data-taking Initialize.
			/// </summary>
			protected int experienceGain = 1;
			protected int coinGain = 2;
			protected List<Player> allPlayers;

            /// <summary>
            /// One-time setup that collapses the panel: it makes the background transparent, parks
            /// the top bar at the top, zero-scales the buttons and hides the tutorial pieces.
            /// </summary>
            protected override void Initialize()
            {
				Debug.Log("!$! ResultClassicController UserInterface Initialize ==================================");

				base.Initialize();

				// Later calls return here, so the saved originals are never overwritten by the
				// already-collapsed values, which would make every grow tween end at zero.
				if (initialized)
					return;

				originalColorBackground = Utility.SetToTransparent(background);

				// The returned position is the top bar's resting spot, and ShowOne and ShowTwo
				// move the bar back to it.
				originalPositionTopBar = Utility.SetToTopLocal(topBar);

				// Each layout collapses its own elements once, and both start inactive until Show
				// enables one of them.
				typeOne.Initialize();
				typeTwo.Initialize();
				typeOne.itself.gameObject.SetActive(false);
				typeTwo.itself.gameObject.SetActive(false);

				originalScaleButtonFreeSpin = Utility.SetToZeroScale(buttonFreeSpin);
				originalScaleButtonContinue = Utility.SetToZeroScale(buttonContinue);
				originalScaleButtonPlayAgain = Utility.SetToZeroScale(buttonPlayAgain);
				originalScaleButtonDoubleReward = Utility.SetToZeroScale(buttonDoubleReward);

				// Hide tutorial ui
				tutorial.SetActive(false);
				overlayTutorial.gameObject.SetActive(false);
				buttonFreeSpinTutorial.gameObject.SetActive(false);
				buttonDoubleRewardTutorial.gameObject.SetActive(false);
				iconHand.gameObject.SetActive(false);

				initialized = true;
			}

			public void InitializeEmpty()
			{
				Initialize();
			}

			/// <summary>
			/// Stores the gains and layout number, then fills the chosen layout; for example, type
			/// 1 goes to InitializeOne and type 2 to InitializeTwo.
			/// </summary>
			public void Initialize(int experienceGain, int coinGain, int type, List<Player> allPlayers)
            {
				this.experienceGain = experienceGain;
				this.coinGain = coinGain;

				this.type = type;
				if (type != 2)
				{
					InitializeOne(allPlayers);
				}
				else
				{
					InitializeTwo(allPlayers);
				}
			}

			/// <summary>
			/// Rank is the 1-based position of the first non-bot in the score-sorted list; for
			/// [bot, human, bot], IndexOf gives 1, so rank is 2, and only rank 1 counts as a win.
			/// </summary>
			protected void InitializeOne(List<Player> allPlayers)
			{
				int rank = 0;
				foreach (var player in allPlayers.ToArray())
				{
					if (!player.IsBot)
					{
						rank = allPlayers.IndexOf(player) + 1;
						break;
					}
				}
				
				// The human entry is fetched again by rank so that its kill count and killer name
				// can be read.
				var humanPlayer = allPlayers.ToArray()[rank - 1];
				var killedBy = humanPlayer.killedBy;
				var totalKill = humanPlayer.killCount;
				typeOne.Initialize(experienceGain, coinGain, rank == 1, rank, totalKill, killedBy);
			}

			protected void InitializeTwo(List<Player> allPlayers)
			{
				this.allPlayers = allPlayers;
				typeTwo.Initialize(experienceGain, coinGain, allPlayers);
			}

			/// <summary>
			/// Activates the chosen layout and returns the animation length in seconds from ShowOne
			/// or ShowTwo.
			/// </summary>
			public override float Show()
			{
				if (type != 2)
                {
					typeOne.itself.gameObject.SetActive(true);
					typeTwo.itself.gameObject.SetActive(false);
				}
				else
				{
					typeOne.itself.gameObject.SetActive(false);
					typeTwo.itself.gameObject.SetActive(true);
				}

				if (type != 2)
                {
					return ShowOne();
				}
				else
                {
					return ShowTwo();
				}
			}

			/// <summary>
			/// Builds one DOTween sequence in which totalSequenceDelay is the insert cursor. Each
			/// step is inserted at the cursor, and advancing the cursor by less than a full
			/// duration makes the steps overlap. With an animationDuration of 0.5, the background
			/// starts at 0, top bar 0.5, status 0.75, rank 1.0, kills 1.25, and coins and
			/// experience together at 1.5, ending with the cursor at 2.0.
			/// </summary>
			protected float ShowOne()
			{
				Initialize();

				float totalSequenceDelay = 0f;

				var sequence = DOTween.Sequence();

				// Background
				sequence.Insert(totalSequenceDelay, background.gameObject.Show(background.DOFade(200f / 255f, animationDuration)));
				// The background fades to alpha 200/255, about 0.78, and is the only early step
				// that holds the cursor for a full duration.
				totalSequenceDelay += animationDuration;

				// Top bar
				sequence.Insert(totalSequenceDelay, topBar.gameObject.Show(topBar.DOLocalMove(originalPositionTopBar, animationDuration)));
				// A half-duration advance starts the next element halfway through this one's
				// tween.
				totalSequenceDelay += animationDuration / 2f;

				// Status
				sequence.Insert(totalSequenceDelay, typeOne.status.gameObject.Show(typeOne.status.DOScale(typeOne.originalScaleStatus, animationDuration)).OnComplete(() => { if (typeOne.isWinning) typeOne.particleWin.SetActive(true); }));
				totalSequenceDelay += animationDuration / 2f;

				// Item Rank
				typeOne.itemRank.itself.GetComponentInChildren<TMP_Text>().text = "排名";
				// The rank label text is written from code on every show, into the item's first
				// TMP_Text child.
				sequence.Insert(totalSequenceDelay, typeOne.itemRank.itself.gameObject.Show(typeOne.itemRank.itself.DOScale(typeOne.originalScaleItemRank, animationDuration)));
				totalSequenceDelay += animationDuration / 2f;

				// Item Kill
				sequence.Insert(totalSequenceDelay, typeOne.itemKill.itself.gameObject.Show(typeOne.itemKill.itself.DOScale(typeOne.originalScaleItemKill, animationDuration)));
				totalSequenceDelay += animationDuration / 2f;

				// Reward Coins
				sequence.Insert(totalSequenceDelay, typeOne.rewardCoins.itself.gameObject.Show(
					typeOne.rewardCoins.itself.DOScale(typeOne.originalScaleRewardCoins, animationDuration).OnComplete(
					() => SpawnCoins()
					)));
				
				// Reward Experience
				typeOne.rewardExperience.itself.GetComponentInChildren<TMP_Text>().text = "经验";
				// Coins and experience pop in at the same time, and each completion credits its
				// reward to UserData, so showing the panel grants the rewards and showing it again
				// would grant them again.
				sequence.Insert(totalSequenceDelay, typeOne.rewardExperience.itself.gameObject.Show(
					typeOne.rewardExperience.itself.DOScale(typeOne.originalScaleRewardExperience, animationDuration).OnComplete(
					() => SpawnExperience()
					)));
				totalSequenceDelay += animationDuration;

				// The normal reward button appears only outside the tutorial and when a rewarded
				// ad is ready; a remote reward_type of 1 selects double reward, and any other
				// value selects free spin.
				if (!SecurePrefs.GetBool("user_first_gacha") && Singleton<Albeza.AlbezaController>.Instance.IsRewardedAdAvailable)
				{
					RectTransform buttonRewardToBeShown = buttonFreeSpin;
					Vector3 originalButtonRewardScale = originalScaleButtonFreeSpin;
					if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
					{
						buttonRewardToBeShown = buttonDoubleReward;
						originalButtonRewardScale = originalScaleButtonDoubleReward;
					}

					// Free spin
					sequence.Insert(totalSequenceDelay, buttonRewardToBeShown.gameObject.Show(buttonRewardToBeShown.DOScale(originalButtonRewardScale, animationDuration)));
					totalSequenceDelay += animationDuration;
				}

				/* For tutorial reward */
				if (SecurePrefs.GetBool("user_first_gacha"))
				{
					// The tutorial adds a one-second pause. With a duration of 0.5 and the cursor
					// at 2.0, the overlay fades over 3.0 to 3.25, the tutorial reward button
					// appears at 3.5, the change-scene callback fires at 4.5 and the hand appears
					// at 5.0.
					totalSequenceDelay += 1;

					// Show overlay
					tutorial.SetActive(true);
					overlayTutorial.gameObject.SetActive(true);
					overlayTutorial.alpha = 0f;
					buttonFreeSpinTutorial.gameObject.SetActive(false);
					buttonDoubleRewardTutorial.gameObject.SetActive(false);
					iconHand.gameObject.SetActive(false);
					sequence.Insert(totalSequenceDelay, overlayTutorial.DOFade(1f, 0.25f));
					// This callback starts its own scale tween when it fires, rather than being
					// inserted into the sequence as a tween.
					sequence.InsertCallback(totalSequenceDelay + 0.5f, () =>
					{
						// Tutorial buttons are never collapsed in Initialize, so they borrow the
						// regular buttons' captured scales and are zeroed here before growing.
						RectTransform buttonRewardToBeShown = buttonFreeSpinTutorial;
						Vector3 originalButtonRewardScale = originalScaleButtonFreeSpin;
						if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
						{
							buttonRewardToBeShown = buttonDoubleRewardTutorial;
							originalButtonRewardScale = originalScaleButtonDoubleReward;
						}
						buttonRewardToBeShown.gameObject.SetActive(true);
						buttonRewardToBeShown.transform.localScale = Vector3.zero;
						buttonRewardToBeShown.DOScale(originalButtonRewardScale, animationDuration);
					});
					sequence.InsertCallback(totalSequenceDelay + 2f, () =>
					{
						iconHand.gameObject.SetActive(true);
						iconHand.transform.localScale = Vector3.zero;
						// The hand grows to full scale in 0.25 s, then pulses between 1 and 0.75
						// forever, since a loop count of -1 with Yoyo means endless
						// back-and-forth.
						iconHand.DOScale(1f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
						{
							iconHand.DOScale(0.75f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
						});
					});
					sequence.InsertCallback(totalSequenceDelay + 1.5f, () =>
					{
						// Play again
						RectTransform buttonChangeScene = buttonContinue;
						Vector3 originalScaleButtonChangeScene = originalScaleButtonContinue;
						// A remote scene_type of 1 shows Play Again; any other value shows
						// Continue.
						if (RemoteVars.Get<int>("result_change_scene_type", "scene_type") == 1)
						{
							buttonChangeScene = buttonPlayAgain;
							originalScaleButtonChangeScene = originalScaleButtonPlayAgain;
						}

						sequence.Insert(totalSequenceDelay, buttonChangeScene.gameObject.Show(buttonChangeScene.DOScale(originalScaleButtonChangeScene, animationDuration)));
						totalSequenceDelay += animationDuration / 2f;
					});
				}
				else
				{
					// Outside the tutorial, a two-second gap precedes the change-scene button.
					// With a duration of 0.5 and a reward button shown, the cursor goes 2.0 to
					// 2.5, the button is inserted at 4.5 and the method returns 4.75.
					overlayTutorial.gameObject.SetActive(false);
					
					// Play again
					totalSequenceDelay += 2f;
					RectTransform buttonChangeScene = buttonContinue;
					Vector3 originalScaleButtonChangeScene = originalScaleButtonContinue;
					if (RemoteVars.Get<int>("result_change_scene_type", "scene_type") == 1)
					{
						buttonChangeScene = buttonPlayAgain;
						originalScaleButtonChangeScene = originalScaleButtonPlayAgain;
					}
					sequence.Insert(totalSequenceDelay, buttonChangeScene.gameObject.Show(buttonChangeScene.DOScale(originalScaleButtonChangeScene, animationDuration)));
					totalSequenceDelay += animationDuration / 2f;
				}

				return totalSequenceDelay;
			}

			/// <summary>
			/// Same timeline pattern as ShowOne, but the rank text is followed by one row per
			/// ranking entry. With a duration of 0.5 and four rows, the rank starts at 0.75, the
			/// rows at 1.0, 1.125, 1.25 and 1.375, and kills, experience and coins together at 1.5.
			/// </summary>
			protected float ShowTwo()
			{
				Initialize();
				
				float totalSequenceDelay = 0f;

				var sequence = DOTween.Sequence();

				// Background
				sequence.Insert(totalSequenceDelay, background.gameObject.Show(background.DOFade(200f / 255f, animationDuration)));
				totalSequenceDelay += animationDuration;

				// Top bar
				sequence.Insert(totalSequenceDelay, topBar.gameObject.Show(topBar.DOLocalMove(originalPositionTopBar, animationDuration)));
				totalSequenceDelay += animationDuration / 2f;

				// Rank
				sequence.Insert(totalSequenceDelay, typeTwo.textRank.gameObject.Show(typeTwo.textRank.rectTransform.DOScale(typeTwo.originalScaleTextRank, animationDuration).OnComplete(() => { if (typeTwo.rank == 1) typeTwo.particleWin.SetActive(true); })));
				totalSequenceDelay += animationDuration / 2f;
				foreach (var rankResults in typeTwo.rankResultUIController.RankResultUserInterfaces)
				{
					sequence.Insert(totalSequenceDelay, rankResults.itself.gameObject.Show(rankResults.itself.DOScale(rankResults.originalScaleGameObject, animationDuration)));
					// A quarter-duration stagger per row makes the list cascade in.
					totalSequenceDelay += animationDuration / 4f;
				}

				// Kill count
				sequence.Insert(totalSequenceDelay, typeTwo.killCount.itself.gameObject.Show(typeTwo.killCount.itself.DOScale(typeTwo.originalScaleKillCount, animationDuration)));

				// Experience
				sequence.Insert(totalSequenceDelay, typeTwo.rewardExperience.itself.gameObject.Show(typeTwo.rewardExperience.itself.DOScale(typeTwo.originalScaleRewardExperience, animationDuration).OnComplete(() => { SpawnExperience(); })));

				// Coins
				sequence.Insert(totalSequenceDelay, typeTwo.rewardCoins.itself.gameObject.Show(typeTwo.rewardCoins.itself.DOScale(typeTwo.originalScaleRewardCoins, animationDuration).OnComplete(() => { SpawnCoins(); })));
				totalSequenceDelay += animationDuration / 2f;
				
				// Same reward-button rule as ShowOne: it applies outside the tutorial with an ad
				// ready, and reward_type 1 selects double reward.
				if (!SecurePrefs.GetBool("user_first_gacha") && Singleton<Albeza.AlbezaController>.Instance.IsRewardedAdAvailable)
				{
					RectTransform buttonRewardToBeShown = buttonFreeSpin;
					Vector3 originalButtonRewardScale = originalScaleButtonFreeSpin;
					if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
					{
						buttonRewardToBeShown = buttonDoubleReward;
						originalButtonRewardScale = originalScaleButtonDoubleReward;
					}

					// Free spin
					sequence.Insert(totalSequenceDelay, buttonRewardToBeShown.gameObject.Show(buttonRewardToBeShown.DOScale(originalButtonRewardScale, animationDuration)));
					totalSequenceDelay += animationDuration;
				}

				/* For tutorial reward */
				if (SecurePrefs.GetBool("user_first_gacha"))
				{
					// From here on, the tutorial and non-tutorial timing matches ShowOne step for
					// step.
					totalSequenceDelay += 1;

					// Show overlay
					tutorial.SetActive(true);
					overlayTutorial.gameObject.SetActive(true);
					overlayTutorial.alpha = 0f;
					buttonFreeSpinTutorial.gameObject.SetActive(false);
					buttonDoubleRewardTutorial.gameObject.SetActive(false);
					iconHand.gameObject.SetActive(false);
					sequence.Insert(totalSequenceDelay, overlayTutorial.DOFade(1f, 0.25f));
					sequence.InsertCallback(totalSequenceDelay + 0.5f, () =>
					{
						RectTransform buttonRewardToBeShown = buttonFreeSpinTutorial;
						Vector3 originalButtonRewardScale = originalScaleButtonFreeSpin;
						if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
						{
							buttonRewardToBeShown = buttonDoubleRewardTutorial;
							originalButtonRewardScale = originalScaleButtonDoubleReward;
						}
						buttonRewardToBeShown.gameObject.SetActive(true);
						buttonRewardToBeShown.transform.localScale = Vector3.zero;
						buttonRewardToBeShown.DOScale(originalButtonRewardScale, animationDuration);
					});
					sequence.InsertCallback(totalSequenceDelay + 2f, () =>
					{
						iconHand.gameObject.SetActive(true);
						iconHand.transform.localScale = Vector3.zero;
						iconHand.DOScale(1f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
						{
							iconHand.DOScale(0.75f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
						});
					});
					sequence.InsertCallback(totalSequenceDelay + 1.5f, () =>
					{
						// Play again
						RectTransform buttonChangeScene = buttonContinue;
						Vector3 originalScaleButtonChangeScene = originalScaleButtonContinue;
						if (RemoteVars.Get<int>("result_change_scene_type", "scene_type") == 1)
						{
							buttonChangeScene = buttonPlayAgain;
							originalScaleButtonChangeScene = originalScaleButtonPlayAgain;
						}

						sequence.Insert(totalSequenceDelay, buttonChangeScene.gameObject.Show(buttonChangeScene.DOScale(originalScaleButtonChangeScene, animationDuration)));
						totalSequenceDelay += animationDuration / 2f;
					});
				}
				else
				{
					overlayTutorial.gameObject.SetActive(false);
					
					// Play again
					totalSequenceDelay += 2f;
					RectTransform buttonChangeScene = buttonContinue;
					Vector3 originalScaleButtonChangeScene = originalScaleButtonContinue;
					if (RemoteVars.Get<int>("result_change_scene_type", "scene_type") == 1)
					{
						buttonChangeScene = buttonPlayAgain;
						originalScaleButtonChangeScene = originalScaleButtonPlayAgain;
					}
					sequence.Insert(totalSequenceDelay, buttonChangeScene.gameObject.Show(buttonChangeScene.DOScale(originalScaleButtonChangeScene, animationDuration)));
					totalSequenceDelay += animationDuration / 2f;
				}

				return totalSequenceDelay;
			}

			/// <summary>
			/// Credits coinGain to UserData before the effect plays, so every call adds coins
			/// again; the effect starts at the active layout's coin widget and flies toward
			/// PanelCoin.Instance.
			/// </summary>
			public void SpawnCoins()
			{
				UserData.AddCoins(coinGain);

				Vector3 position = Vector3.zero;
				if (type != 2)
				{
					position = typeOne.rewardCoins.itself.position;
				}
				else
				{
					position = typeTwo.rewardCoins.itself.position;
				}

				Singleton<CurrencyEffectController>.Instance.SpawnCoins(coinGain, position, PanelCoin.Instance, Color.white);
			}

			/// <summary>
			/// Credits experienceGain first, then plays the effect from the active layout's
			/// experience widget toward PanelExperience.Instance; each call credits again.
			/// </summary>
			public void SpawnExperience()
			{
				UserData.AddExperience(experienceGain);

				Vector3 position = Vector3.zero;
				if (type != 2)
				{
					position = typeOne.rewardExperience.itself.position;
				}
				else
				{
					position = typeTwo.rewardExperience.itself.position;
				}

				Singleton<CurrencyEffectController>.Instance.SpawnExperience(experienceGain, position, PanelExperience.Instance, Color.white);
			}

            /// <summary>
            /// Hides the overlay, the tutorial buttons and the hand, but leaves the tutorial root
            /// object active.
            /// </summary>
            public void HideTutorial()
            {
				overlayTutorial.gameObject.SetActive(false);

				buttonFreeSpinTutorial.gameObject.SetActive(false);
				buttonDoubleRewardTutorial.gameObject.SetActive(false);
				iconHand.gameObject.SetActive(false);
			}

			/// <summary>
			/// Picks the button with the same remote rule as ShowOne and snaps it to full scale
			/// without a tween.
			/// </summary>
			public void ShowRewardButton()
            {
				RectTransform buttonRewardToBeShown = buttonFreeSpin;
				Vector3 originalButtonRewardScale = originalScaleButtonFreeSpin;
				if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
				{
					buttonRewardToBeShown = buttonDoubleReward;
					originalButtonRewardScale = originalScaleButtonDoubleReward;
				}
				buttonRewardToBeShown.transform.localScale = originalButtonRewardScale;
			}

			/// <summary>
			/// A number widget whose Initialize writes the value through the int Format extension.
			/// </summary>
			[Serializable]
			public class Item
			{
				public RectTransform itself;
				public TextMeshProUGUI numberValue;

                public void Initialize(int value)
				{
					numberValue.text = value.Format();
				}
			}

			/// <summary>
			/// A reward widget; Initialize prefixes the formatted amount with "+", so an amount of
			/// 50 shows as "+" followed by the formatted 50.
			/// </summary>
			[Serializable]
			public class Reward
			{
				public RectTransform itself;
				public TextMeshProUGUI textAmount;

				public void Initialize(int amount)
				{
					textAmount.text = "+" + amount.Format();
				}
            }

			/// <summary>
			/// The first layout: a win or lose status, rank and kill items, and coin and experience
			/// rewards, whose scales are captured once and then collapsed.
			/// </summary>
			[Serializable]
			public class TypeOne
			{
				public RectTransform itself;
				public RectTransform status;
				public GameObject statusWin;
				public GameObject particleWin;
				public GameObject statusLose;
				public TextMeshProUGUI statusLoseBy;
				public Item itemRank;
				public Item itemKill;
				public Reward rewardCoins;
				public Reward rewardExperience;

				[HideInInspector]
				public Vector3 originalScaleStatus;
				[HideInInspector]
				public Vector3 originalScaleItemRank;
				[HideInInspector]
				public Vector3 originalScaleItemKill;
				[HideInInspector]
				public Vector3 originalScaleRewardCoins;
				[HideInInspector]
				public Vector3 originalScaleRewardExperience;
				/// <summary>
				/// This flag is separate from the panel's own initialized flag and guards only this
				/// layout's capture step.
				/// </summary>
				protected bool initialized;

				/// <summary>
				/// Per-match values that are public for ShowOne but hidden in the inspector.
				/// </summary>
				[HideInInspector]
				public bool isWinning;
				[HideInInspector]
				public int rank;
				[HideInInspector]
				public int killCount;
				[HideInInspector]
				public string killedBy;

                public void Initialize()
				{
					if (initialized)
						return;
					
					particleWin.SetActive(false);

					originalScaleStatus = Utility.SetToZeroScale(status);
					originalScaleItemRank = Utility.SetToZeroScale(itemRank.itself);
					originalScaleItemKill = Utility.SetToZeroScale(itemKill.itself);
					originalScaleRewardCoins = Utility.SetToZeroScale(rewardCoins.itself);
					originalScaleRewardExperience = Utility.SetToZeroScale(rewardExperience.itself);

					initialized = true;
				}

				/// <summary>
				/// Rank 1 shows the win status; any other rank shows the lose status with the
				/// killer's name.
				/// </summary>
				public void Initialize(int experienceGain, int coinGain, bool isWinning, int rank, int killCount, string killedBy)
				{
					this.isWinning = isWinning;
					this.rank = rank;
					this.killCount = killCount;
					this.killedBy = killedBy;
					if (rank == 1)
					{
						Win();
					}
					else
					{
						Lose(killedBy);
					}

					itemRank.numberValue.text = rank.Format();
					itemKill.numberValue.text = killCount.Format();

					rewardCoins.Initialize(coinGain);
					rewardExperience.Initialize(experienceGain);
				}

				public void Win()
				{
					statusWin.SetActive(true);
					statusLose.SetActive(false);
				}

                public void Lose(string killedBy)
				{
					statusWin.SetActive(false);
					statusLose.SetActive(true);

					// Only an exactly empty string hides the killer line; a name such as "Bot3"
					// shows as "Killed by Bot3".
					if (killedBy != string.Empty)
					{
						this.statusLoseBy.text = "Killed by " + killedBy;
					}
					else
                    {
						statusLoseBy.gameObject.SetActive(false);
					}
				}
			}

			/// <summary>
			/// The second layout: a rank headline, a ranking list driven by rankResultUIController,
			/// kill count and rewards.
			/// </summary>
			[Serializable]
			public class TypeTwo
			{
				public RectTransform itself;
				public TextMeshProUGUI textRank;
				public GameObject particleWin;
				public RankResultUIController rankResultUIController;
				public Item killCount;
				public Reward rewardExperience;
				public Reward rewardCoins;

				[HideInInspector]
				public Vector3 originalScaleTextRank;
				[HideInInspector]
				public Vector3 originalScaleKillCount;
				[HideInInspector]
				public Vector3 originalScaleRewardExperience;
				[HideInInspector]
				public Vector3 originalScaleRewardCoins;
				protected bool initialized;

				[HideInInspector]
				public int rank;

                public void Initialize()
				{
					if (initialized)
						return;

					particleWin.SetActive(false);

					originalScaleTextRank = Utility.SetToZeroScale(textRank.rectTransform);
					originalScaleKillCount = Utility.SetToZeroScale(killCount.itself);
					originalScaleRewardExperience = Utility.SetToZeroScale(rewardExperience.itself);
					originalScaleRewardCoins = Utility.SetToZeroScale(rewardCoins.itself);

					initialized = true;
				}

				/// <summary>
				/// The whole list goes to the ranking rows, and the human's rank is found as in
				/// InitializeOne.
				/// </summary>
				public void Initialize(int experienceGain, int coinGain, List<Player> allPlayers)
				{
					rankResultUIController.Initialize(allPlayers);

					int rank = 0;
					foreach (var player in allPlayers.ToArray())
					{
						if (!player.IsBot)
						{
							rank = allPlayers.IndexOf(player) + 1;
							break;
						}
					}
					
					var humanPlayer = allPlayers.ToArray()[rank - 1];
					var totalKill = humanPlayer.killCount;

					// The label uses the TextMeshPro superscript tag, so rank 2 becomes
					// "2<sup>nd</sup> Rank" and rank 4 or 11 gets "th".
					textRank.text = rank + "<sup>";

					Debug.Log("!$! ResultClassicController Initialize this.textRank.text=================" + this.textRank.text);

					switch (rank)
					{
						case 1:
							this.textRank.text += "st";
							Debug.Log("!$! ResultClassicController Initialize textMeshProUGUI.text=================" + this.textRank.text);
							break;
						case 2:
							this.textRank.text += "nd";
							Debug.Log("!$! ResultClassicController Initialize textMeshProUGUI2.text=================" + this.textRank.text);
							break;
						case 3:
							this.textRank.text += "rd";
							Debug.Log("!$! ResultClassicController Initialize textMeshProUGUI3.text=================" + this.textRank.text);
							break;
						default:
							this.textRank.text += "th";
							Debug.Log("!$! ResultClassicController Initialize textMeshProUGUI4.text=================" + this.textRank.text);
							break;
					}
					this.textRank.text += "</sup> Rank";
					Debug.Log("!$! ResultClassicController Initialize textMeshProUGUI5.text=================" + this.textRank.text);

					// ShowTwo reads this value to decide whether the win particles appear.
					this.rank = rank;
					
					killCount.Initialize(totalKill);
					rewardExperience.Initialize(experienceGain);
					rewardCoins.Initialize(coinGain);
				}
			}
		}
		#endregion
	}
}

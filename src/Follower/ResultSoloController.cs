/*
 * Runs the solo result screen: callers store the follower count, progress and gains through
 * InitializeUserInterface, then ShowUserInterface plays the nested UserInterface's tweened reveal
 * and keeps the list of spawned game objects. During the reveal, coins and experience are credited
 * to UserData as each reward icon settles. DoubleReward credits them again after a watched
 * rewarded ad. Leaving the screen fades out, destroys the kept objects and unloads the map, Game
 * and ResultSolo scenes before loading Menu or Game additively.
 */
namespace Follower
{
	using DG.Tweening;
	using Five;
	using Albeza;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public class ResultSoloController : SceneSingleton<ResultSoloController>
	{
		[Header("User Interface")]
		public UserInterface userInterface;
		/// <summary>
		/// Assigned only by ShowUserInterfaceCoroutine, after the panel's Show call.
		/// DestroyAllObject reads it, so a scene change must not run before that assignment.
		/// </summary>
		List<GameObject> allInstantiatedGameObject;

		[Header("Audio Clip")]
		public AudioClip audioClipWin;

		public void InitializeUserInterface()
		{
			userInterface.InitializeEmpty();
		}

		/// <summary>
		/// Only stores the values. Nothing is drawn until Show reads them, so call this before
		/// ShowUserInterface.
		/// </summary>
		public void InitializeUserInterface(int followerCount, float progress, int experienceGain, int coinGain, int[] pointProgressValues = null)
		{
			userInterface.Initialize(
				followerCount,
				progress,
				experienceGain, 
				coinGain,
        		pointProgressValues);
		}

		public void ShowUserInterface(List<GameObject> allInstantiatedGameObject)
		{
			StartCoroutine(ShowUserInterfaceCoroutine(allInstantiatedGameObject));
		}

		public System.Collections.IEnumerator ShowUserInterfaceCoroutine(List<GameObject> allInstantiatedGameObject, float delay = 0.0f)
		{
			// With the default delay of zero this still suspends the coroutine once, so Show runs
			// after the current frame's code.
			yield return new WaitForSeconds(delay);
			userInterface.Show();
			this.allInstantiatedGameObject = allInstantiatedGameObject;
		}

		public void FreeSpin()
		{
			AlbezaController.Instance.ShowRewardedAd((success) => {
				if (success) {
					//Now, you've successfully watched the rewarded ad, 
					//and you can give your reward here.
					AppController.Instance.IncrementWatchAdsMission();
					// The static flag and the saved preference are set before LoadMenu starts the
					// fade, so both are in place when the Menu scene loads.
					MenuController.loadGacha = true;
					SecurePrefs.SetBool("user_first_gacha", false);
					AlbezaController.Instance.SaveProgress();
					LoadMenu();
				}
			}, "Game");
		}

		/// <summary>
		/// Calling SpawnCoins and SpawnExperience a second time adds coinGain and experienceGain to
		/// UserData again, which is what doubles the reward already credited during Show.
		/// </summary>
		public void DoubleReward()
		{
			AlbezaController.Instance.ShowRewardedAd((success) =>
			{
				if (success)
				{
					//Now, you've successfully watched the rewarded ad, 
					//and you can give your reward here.
					AppController.Instance.IncrementWatchAdsMission();
					userInterface.SpawnCoins();
					userInterface.SpawnExperience();
				}
			}, "Game");
		}

		public void LoadMenu()
		{
			Debug.Log("!$! ResultSoloController LoadMenu ===================================");
			// Input stays disabled for the whole fade and is re-enabled inside the fade callback,
			// just before the scenes are swapped.
			AlbezaController.Instance.DisableInput();
			FadeController.Show(delegate
            {
                SceneSingleton<MainController>.Instance.OriginalBackgroundMusic(false);
                AlbezaController.Instance.EnableInput();
                DestroyAllObject();
                // The map scene is unloaded by the name stored under the user_map_scene_name
                // preference.
                SceneManager.UnloadSceneAsync(SecurePrefs.GetString("user_map_scene_name"));
                SceneManager.UnloadSceneAsync("Game");
                SceneManager.UnloadSceneAsync("ResultSolo");
                SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
            });
		}

		public void Continue()
		{
			AlbezaController.Instance.ShowInterstitialAd((success) => {
				if (success) {
					AppController.Instance.IncrementWatchAdsMission();
				}
			});
			// LoadMenu is called straight after the ad is requested, not from its callback, so the
			// fade starts whatever the ad's outcome.
			LoadMenu();
		}

		public void PlayAgain()
		{
			AlbezaController.Instance.ShowInterstitialAd((success) => {
				if (success) {
					AppController.Instance.IncrementWatchAdsMission();
				}
			});

			// Same fade and unload steps as LoadMenu, except the background music call is left out
			// and Game is loaded again instead of Menu.
			AlbezaController.Instance.DisableInput();
			FadeController.Show(delegate
            {
                AlbezaController.Instance.EnableInput();
                DestroyAllObject();
                SceneManager.UnloadSceneAsync(SecurePrefs.GetString("user_map_scene_name"));
                SceneManager.UnloadSceneAsync("Game");
                SceneManager.UnloadSceneAsync("ResultSolo");
                SceneManager.LoadScene("Game", LoadSceneMode.Additive);
            });

		}

		/// <summary>
		/// Destroys the objects handed to ShowUserInterface. The index moves forward only past null
		/// entries.
		/// </summary>
		public void DestroyAllObject()
		{
			for (int i = 0; i < allInstantiatedGameObject.Count;)
			{
				if (allInstantiatedGameObject[i] != null)
				{
					Destroy(allInstantiatedGameObject[i]);
					allInstantiatedGameObject.RemoveAt(0); // remove index 0, not [i]
				}
				else
				{
					i++;
				}
			}
		}

		[System.Serializable]
		public class UserInterface : BaseUserInterfacePanel
		{
			[Header("Top Bar")]
			public RectTransform topBar;
			public PanelExperience playerLevel;

			[Header("Middle")]
			public RectTransform textTimesUp;
			public Progress progress;

			[Header("Reward")]
			public Reward rewardCoins;
			public Reward rewardExperience;

			[Header("Bottom")]
			public RectTransform buttonFreeSpin;
			public RectTransform buttonDoubleReward;
			public RectTransform buttonContinue;
			public RectTransform buttonPlayAgain;

			protected Vector3 originalPositionTopBar;
			protected Vector3 originalScaleTextTimesUp;
			protected Vector3 originalScaleProgress;
			protected Vector3 originalScaleRewardCoins;
			protected Vector3 originalScaleRewardExperience;
			protected Vector3 originalScaleButtonFreeSpin;
			protected Vector3 originalScaleButtonContinue;
			protected Vector3 originalScaleButtonPlayAgain;
			protected Vector3 originalScaleButtonDoubleReward;

			/// <summary>
			/// Guards the one-time capture of the starting transforms. Without it, a second call
			/// would overwrite the targets that Show tweens back to.
			/// </summary>
			protected bool isInitialized;

			protected int followerCount;
			protected float progressValue;
			/// <summary>
			/// Default gains of 2 apply when Show runs without the five-argument Initialize.
			/// </summary>
			protected int experienceGain = 2;
			protected int coinGain = 2;

			protected override void Initialize()
			{
				Debug.Log("!$! ResultSoloController UserInterface Initialize  ===== ");
				// base.Initialize runs on every call, including the ones that return early below.
				base.Initialize();

				if (isInitialized)
				{
					return;
				}

				// The values returned here become the targets of Show's tweens, so every element
				// starts hidden and animates back to its stored look.
				originalColorBackground = background.SetToTransparent();
				originalPositionTopBar = topBar.SetToLeftLocal();

				originalScaleTextTimesUp = textTimesUp.SetToZeroScale();
				originalScaleProgress = progress.itself.SetToZeroScale();
				originalScaleRewardCoins = rewardCoins.itself.SetToZeroScale();
				originalScaleRewardExperience = rewardExperience.itself.SetToZeroScale();
				originalScaleButtonFreeSpin = buttonFreeSpin.SetToZeroScale();
				originalScaleButtonContinue = buttonContinue.SetToZeroScale();
				originalScaleButtonPlayAgain = buttonPlayAgain.SetToZeroScale();
				originalScaleButtonDoubleReward = buttonDoubleReward.SetToZeroScale();
				
				
				rewardCoins.Initialize(0);
				rewardExperience.Initialize(0);

				isInitialized = true;
			}

			public void InitializeEmpty()
			{
				Initialize();
			}

			public void Initialize(int followerCount, float progressValue, int experienceGain, int coinGain, int[] pointProgressValues = null)
			{
				this.followerCount = followerCount;
				this.progressValue = progressValue;
				this.experienceGain = experienceGain;
				this.coinGain = coinGain;
				// When the array is null, the progress bar keeps its previous text, slider value
				// and point markers.
				if (pointProgressValues != null)
				{
					progress.Initialize(pointProgressValues);
				}
			}

			public override float Show()
			{
				// Calling Initialize here captures the hidden starting state even if
				// InitializeEmpty was never called.
				Initialize();

				long experienceCurrent = UserData.Experience;
				rewardCoins.Initialize(this.coinGain);
				rewardExperience.Initialize(this.experienceGain);

				// Timeline example, with base.Show returning 0 and animationDuration 0.5. The
				// background starts at 0, the top bar at 0.5 and the times-up text at 0.75. The
				// progress panel grows at 1.0 and settles at 1.25. With no rewarded ad, the
				// rewards pop at 1.25 and settle at 1.5. The scene button comes at 1.5 + 0.5 + 2 =
				// 4.0, and 4.25 is returned.
				float time = base.Show();

				Sequence sequence = DOTween.Sequence();
				sequence.Insert(
					time,
					background.gameObject.Show(background.DOFade(200.0f / 255.0f, animationDuration)));

				time += animationDuration;
				sequence.Insert(
					time,
					topBar.gameObject.Show(topBar.DOLocalMove(originalPositionTopBar, animationDuration)));

				time += animationDuration / 2.0f;
				sequence.Insert(
					time,
					textTimesUp.gameObject.Show(textTimesUp.DOScale(originalScaleTextTimesUp, animationDuration)));

				time += animationDuration / 2.0f;
				sequence.Insert(
					time,
					progress.itself.gameObject.Show(progress.itself.DOScale(originalScaleProgress * 1.5f, animationDuration / 2.0f)));

				time += animationDuration / 2.0f;
				sequence.Insert(
					time,
					progress.itself.gameObject.Show(
						progress.itself.DOScale(originalScaleProgress, animationDuration).OnComplete(() =>
						{
							// The follower count climbs from 0 over four animation durations. The
							// label is rewritten at start, on every update and at the end, so it
							// finishes on the exact target.
							var startCount = 0;
							var targetCount = this.followerCount;
							DOTween.To(()=> startCount, x=> startCount = x, targetCount, animationDuration * 4.0f)
								.OnStart(()=> {
									progress.textValue.text = startCount.Format();
								})
								.OnUpdate(()=> {
									progress.textValue.text = startCount.Format();
								})
								.OnComplete(()=> {
									progress.textValue.text = startCount.Format();
								});

							progress.bar.slider.DOValue(progressValue, animationDuration * 4.0f);
							
							// The current experience is read before the reward is added, so the
							// level panel starts from the experience the player has and animates
							// the gain on top of it.
							playerLevel.Show(experienceCurrent, experienceGain);
						})));

				// When no rewarded ad is available, neither ad button is shown and the timeline is
				// not pushed back. The rewards then pop half a duration earlier.
				if (AlbezaController.Instance.IsRewardedAdAvailable)
				{
					var buttonReward = buttonFreeSpin;
					var originalScaleButtonReward = originalScaleButtonFreeSpin;

					// A remote value of 1 picks the double-reward button; any other value keeps
					// free spin.
					if (RemoteVars.Get<int>("result_reward_type", "reward_type") == 1)
					{
						buttonReward = buttonDoubleReward;
						originalScaleButtonReward = originalScaleButtonDoubleReward;
					}
					
					sequence.Insert(
					time,
					buttonReward.gameObject.Show(buttonReward.DOScale(originalScaleButtonReward, animationDuration)));

					time += animationDuration / 2.0f;
				}

				// Coins and experience pop to twice their size at the same instant, then shrink
				// back together half a duration later.
				sequence.Insert(
					time,
					rewardCoins.itself.gameObject.Show(rewardCoins.itself.DOScale(originalScaleRewardCoins * 2.0f, animationDuration / 2.0f)));
					
				sequence.Insert(
					time,
					rewardExperience.itself.gameObject.Show(rewardExperience.itself.DOScale(originalScaleRewardExperience * 2.0f, animationDuration / 2.0f)));

				time += animationDuration / 2.0f;
				sequence.Insert(
					time,
					rewardCoins.itself.gameObject.Show(
						rewardCoins.itself.DOScale(originalScaleRewardCoins, animationDuration / 2.0f)).OnComplete(() => {
							// Coins are credited to UserData from this completion callback, not
							// when Show is called.
							SpawnCoins();
						}));


				sequence.Insert(
					time,
					rewardExperience.itself.gameObject.Show(
						rewardExperience.itself.DOScale(originalScaleRewardExperience, animationDuration / 2.0f)).OnComplete(() => {
							SpawnExperience();
						}));

				time += animationDuration;
				// A fixed two-second pause comes after the rewards settle, before the scene-change
				// button appears.
				time += 2.0f;

				var buttonChangeScene = buttonContinue;
				var originalScaleButtonChangeScene = originalScaleButtonContinue;

				// A remote value of 1 shows Play Again; any other value shows Continue.
				if (RemoteVars.Get<int>("result_change_scene_type", "scene_type") == 1)
				{
					buttonChangeScene = buttonPlayAgain;
					originalScaleButtonChangeScene = originalScaleButtonPlayAgain;
				}

				sequence.Insert(
					time,
					buttonChangeScene.gameObject.Show(buttonChangeScene.DOScale(originalScaleButtonChangeScene, animationDuration)));

				time += animationDuration / 2.0f;

				// The returned time is when the last button finishes its first half-duration of
				// scaling, not the end of the counter tween.
				return time;
			}

			public void SpawnCoins()
			{
				// Credits coinGain to UserData first, then spawns the coin effect from the reward
				// icon's position toward the coin panel.
				UserData.AddCoins(this.coinGain);
                CurrencyEffectController.Instance.SpawnCoins(this.coinGain, this.rewardCoins.itself.position, PanelCoin.Instance, Color.white);
			}

			public void SpawnExperience()
			{
				UserData.AddExperience(this.experienceGain);
				CurrencyEffectController.Instance.SpawnExperience(this.experienceGain, this.rewardExperience.itself.position, PanelExperience.Instance, Color.white);
			}

			[System.Serializable]
			public class Progress
			{
				public RectTransform itself;
				public TMPro.TextMeshProUGUI textValue;
				public Bar bar;

				/// <summary>
				/// The label resets to a formatted 0 before Show counts it up.
				/// </summary>
				public void Initialize(int[] pointProgressValues)
				{
					textValue.text = 0.Format();
					bar.Initialize(pointProgressValues);
				}

				[System.Serializable]
				public class Bar
				{
					public RectTransform itself;
					public UnityEngine.UI.Slider slider;
					public PointOfInterest pointOfInterest;

					public void Initialize(int[] pointProgressValues)
					{
						slider.value = 0.0f;
						
						// Needs at least one value, with the last one the largest and non-zero,
						// because every point is scaled against it.
						var countPoints = pointProgressValues.Length;

						var maxValue = pointProgressValues[countPoints - 1];
						var anchoredPositions = new Vector3[countPoints];
						for (var i = 0; i < countPoints; i++)
						{
							var progressValue = pointProgressValues[i];
							var fillAmount = (float)progressValue / (float)maxValue;
							// Shifting by 0.5 centres the range on the bar's middle. For values
							// [10, 20, 40] on a 400-wide bar, the fills 0.25, 0.5 and 1.0 become x
							// = -100, 0 and 200.
							var fillAmountNormal = fillAmount - 0.5f;

							var anchoredPosition = Vector3.right * fillAmountNormal * itself.sizeDelta.x;
							anchoredPositions[i] = anchoredPosition;
						}

						pointOfInterest.Initialize(anchoredPositions);
					}

					[System.Serializable]
					public class PointOfInterest
					{
						public RectTransform itself;
						public Point[] points;

						public void Initialize(Vector3[] anchoredPositions)
						{
							var countAnchoredPositions = anchoredPositions.Length;
							// Points beyond the number of positions are deactivated. Positions
							// beyond the number of points are ignored.
							for (var i = 0; i < points.Length; i++)
							{
								if (i < countAnchoredPositions)
								{
									points[i].itself.gameObject.SetActive(true);
									points[i].Initialize(anchoredPositions[i]);
								}
								else
								{
									points[i].itself.gameObject.SetActive(false);
								}
							}
						}

						public void Initialize(Vector3[] anchoredPositions, int[] values)
						{
							// Uses the shorter of the two arrays, so every active point gets both
							// a position and a label.
							var countMin = anchoredPositions.Length >= values.Length ? values.Length : anchoredPositions.Length;
							for (var i = 0; i < points.Length; i++)
							{
								if (i < countMin)
								{
									points[i].itself.gameObject.SetActive(true);
									points[i].Initialize(anchoredPositions[i], values[i]);
								}
								else
								{
									points[i].itself.gameObject.SetActive(false);
								}
							}
						}

						[System.Serializable]
						public class Point
						{
							public RectTransform itself;
							public TMPro.TextMeshProUGUI textValue;

							public void Initialize(Vector3 anchoredPosition)
							{
								itself.anchoredPosition = anchoredPosition;
							}

							public void Initialize(Vector3 anchoredPosition, int value)
							{
								itself.anchoredPosition = anchoredPosition;
								textValue.text = value.Format();
							}
						}
					}
				}
			}

			[System.Serializable]
			public class Reward
			{
				public RectTransform itself;
				public TMPro.TextMeshProUGUI textAmount;
				public void Initialize(int amount)
				{
					// The amount is shown with a leading plus, e.g. +2 for the default gain.
					textAmount.text = "+" + amount.Format();
				}

			}
		}
	}
}

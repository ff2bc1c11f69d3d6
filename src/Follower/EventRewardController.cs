/*
 * Shows a screen for paging through the reward of each sub-event of every active event, previewing
 * that cosmetic on a set of player models and showing mission progress toward it. Show starts a
 * coroutine that builds a flat sub-event list, picks the starting index, lays out the UI and plays
 * an intro sequence while input is off. NextReward and PreviousReward move the shared eventIndex
 * and redraw through UpdateEventUI. The per-model lists the coroutine fills line up by index with
 * playerMeshes and must exist before AnimatePlayers or Back run. Back rewinds the intro, shrinks
 * the previews and hands control to the menu, or to the loading scene after PlayEvent.
 */
namespace Follower
{
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using Five;
	using Albeza;
	
	public class EventRewardController : SceneSingleton<EventRewardController>
	{
		public PlayerMeshUpdater[] playerMeshes;
		public PlayerFaceUpdater[] playerFaces;
		public PlayerRadiusDrawer playerCircleRadius;
		
		public CanvasGroup overlay;
		
		public RectTransform buttonBack;
		public CanvasGroup canvasGroupButtonBack;
	
		public RectTransform panelCoins;
		public CanvasGroup canvasGroupPanelCoins;
		
		public RectTransform buttonPreviousEvent;
		public CanvasGroup canvasGroupPreviousEvent;
		
		public RectTransform buttonNextEvent;
		public CanvasGroup canvasGroupNextEvent;
		
		public RectTransform panelBubble;
		public CanvasGroup canvasGroupBubble;
		public RectTransform panelBubbleMission;
		
		public RectTransform buttonCheckmark;
		public CanvasGroup canvasGroupCheckmark;
		public TextMeshProUGUI textComplete;
		public TextMeshProUGUI textEventTimer;
		
		public RectTransform buttonBuy;
		public CanvasGroup canvasGroupButtonBuy;
		
		public RectTransform buttonPlay;
		public CanvasGroup canvasGroupButtonPlay;
		
		public RawImage icon;
		public TextMeshProUGUI textPrice;
		
		public TextMeshProUGUI textMission;
		public TextMeshProUGUI textPercentage;
		public Slider sliderPercentage;
		
		/// <summary>
		/// Height above its original local position from which each model drops when a reward is
		/// shown.
		/// </summary>
		float playerAnimationYOffset = 0.5f;
		
		/// <summary>
		/// Every sub-event of the active events, in event order; eventIndex points into this list
		/// and wraps at both ends.
		/// </summary>
		List<EventController.EventData> allEvents;
		List<EventController.SubEventData> allSubEvents;
		List<FollowerIdleAnimationComponent> allPlayerIdleComponent;
		/// <summary>
		/// Idle settings captured before the idle system is turned off, restored once a model lands
		/// in AnimatePlayers.
		/// </summary>
		List<IdleData> originalIdleComponentValues;
		List<Vector3> allPlayerOriginalPos;
		List<Vector3> allPlayerOriginalScale;
		Sequence animationSequence;
		int eventIndex;
		bool buttonPlayClicked;
		
		/// <summary>
		/// Snapshot of one model's idle animation settings.
		/// </summary>
		struct IdleData
		{
			public float minTimer, maxTimer;
			public float power;
		}
		
		public void Show (string eventId)
		{
			Debug.Log("!$! EventRewardController Show ======================================");
			
			StartCoroutine(ShowCoroutine(eventId));
			
			// Random.Range with integers excludes the upper bound, so this draws 0 to 9 and takes
			// the branch for 0, 1 or 2: a 3 in 10 chance per call.
			if (Random.Range(0,10) < 3)
			{
				// Calls a static Java method through Unity's Android bridge and disposes the
				// handle right after.
				AndroidJavaObject bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
				bridge.CallStatic("mediaLoadInter");
				bridge.Dispose();
			}
		}
		
		IEnumerator ShowCoroutine (string eventId)
		{
			// Input stays off until the intro sequence completes at the end of this coroutine.
			AlbezaController.Instance.DisableInput();
			
			allEvents = EventController.GetAllEvents();
			allSubEvents = new List<EventController.SubEventData>();
			
			var foundLockedEvent = false;
			for (int i = 0; i < allEvents.Count; ++i)
			{
				var eventData = allEvents[i];
				
				// Sub-events of inactive events never enter the list, so they cannot be paged to.
				if (!EventController.IsEventActive(eventData.id))
				{
					continue;
				}
				
				for (int j = 0; j < eventData.subEvents.Length; ++j)
				{
					allSubEvents.Add(eventData.subEvents[j]);
					
					// Picks the first locked reward of the requested event. Example: active events
					// A (one sub-event) and B (three, first unlocked, second locked) with eventId
					// B: A0 is added, then B0 (count 2, unlocked, not last, skipped), then B1
					// (count 3, locked), so eventIndex is 2. If eventId matches no active event,
					// eventIndex keeps its earlier value.
					if (eventData.id == eventId && !foundLockedEvent)
					{
						if (eventData.subEvents.Length <= 1)
						{
							foundLockedEvent = true;
							eventIndex = Mathf.Max(0, allSubEvents.Count - 1);
						}
						else
						{
							// If every reward of a multi-reward event is unlocked, the event's last
							// reward is shown.
							if (!Cosmetics.IsUnlocked(eventData.subEvents[j].rewardId) || j == eventData.subEvents.Length - 1)
							{
								foundLockedEvent = true;
								eventIndex = Mathf.Max(0, allSubEvents.Count - 1);
							}
						}
					}
				}
			}
			
			// With one sub-event or none there is nothing to page to, so both arrows are hidden.
			if (allSubEvents.Count <= 1)
			{
				buttonPreviousEvent.gameObject.SetActive(false);
				buttonNextEvent.gameObject.SetActive(false);
			}
			
			// Applies cosmetics, texts and active flags now; the scales it sets are then zeroed
			// below so the intro and the later animated call bring them in. UpdateEventUI indexes
			// allSubEvents, so at least one active sub-event is needed here.
			UpdateEventUI(false);
			
			overlay.alpha = 0f;
			
			buttonBack.transform.localScale = Vector3.zero;
			canvasGroupButtonBack.alpha = 0f;
			
			panelCoins.transform.localScale = Vector3.zero;
			canvasGroupPanelCoins.alpha = 0f;
			
			buttonPreviousEvent.transform.localScale = Vector3.zero;
			canvasGroupPreviousEvent.alpha = 0f;
			
			buttonNextEvent.transform.localScale = Vector3.zero;
			canvasGroupNextEvent.alpha = 0f;
			
			buttonPlay.transform.localScale = Vector3.zero;
			canvasGroupButtonPlay.alpha = 0f;
			
			buttonBuy.transform.localScale = Vector3.zero;
			canvasGroupButtonBuy.alpha = 0f;
			
			panelBubble.transform.localScale = Vector3.zero;
		
			buttonBuy.transform.localScale = Vector3.zero;
			
			buttonPlay.transform.localScale = Vector3.zero;
			
			buttonCheckmark.transform.localScale = Vector3.zero;
			
			textComplete.transform.localScale = Vector3.zero;
			
			// Keeps the configured radius so the intro can grow the circle from zero back to it.
			var circleRadius = playerCircleRadius.radius;
			playerCircleRadius.radius = 0f;
			
			allPlayerIdleComponent = new List<FollowerIdleAnimationComponent>(playerMeshes.Length);
			originalIdleComponentValues = new List<IdleData>(playerMeshes.Length);
			allPlayerOriginalPos = new List<Vector3>(playerMeshes.Length);
			allPlayerOriginalScale = new List<Vector3>(playerMeshes.Length);
			
			foreach (var playerMesh in playerMeshes)
			{
				// GetComponentInParent checks the mesh object itself and then its ancestors.
				var idleComponent = playerMesh.GetComponentInParent<FollowerIdleAnimationComponent>();
				
				var idleData = new IdleData();
				idleData.minTimer = idleComponent.minAnimationTimer;
				idleData.maxTimer = idleComponent.maxAnimationTimer;
				idleData.power = idleComponent.jumpPower;
				originalIdleComponentValues.Add(idleData);
				
				// Idle motion is paused so it does not fight the scale and drop tweens.
				idleComponent.systemEnabled = false;
				allPlayerIdleComponent.Add(idleComponent);
				allPlayerOriginalPos.Add(playerMesh.transform.localPosition);
				allPlayerOriginalScale.Add(playerMesh.transform.localScale);
				playerMesh.transform.localScale = Vector3.zero;
			}
			
			animationSequence = DOTween.Sequence();
			// The sequence is not killed on completion because Back later rewinds it.
			animationSequence.SetAutoKill(false);
			animationSequence.Insert(0f, overlay.DOFade(1f, 0.25f));
			animationSequence.Insert(0.25f, buttonBack.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
			// Join starts this fade at the same time as the scale inserted just before it.
			animationSequence.Join(canvasGroupButtonBack.DOFade(1f, 0.25f));
			animationSequence.Insert(0.3f, panelCoins.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
			animationSequence.Join(canvasGroupPanelCoins.DOFade(1f, 0.25f));
			animationSequence.Insert(0.35f, buttonPreviousEvent.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
			animationSequence.Join(canvasGroupPreviousEvent.DOFade(1f, 0.25f));
			animationSequence.Insert(0.4f, buttonNextEvent.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
			animationSequence.Join(canvasGroupNextEvent.DOFade(1f, 0.25f));
			// The last tween starts at 0.45 s and lasts 0.25 s, so the whole intro runs 0.7 s.
			animationSequence.Insert(0.45f, DOTween.To(() => playerCircleRadius.radius, x => playerCircleRadius.radius = x, circleRadius, 0.25f).SetEase(Ease.OutBack));
			
			yield return animationSequence.WaitForCompletion();
			
			UpdateEventUI(true);
			
			AlbezaController.Instance.EnableInput();
		}
		
		/// <summary>
		/// Kills the kept sequence without completing it, since auto-kill is off.
		/// </summary>
		protected override void OnDestroy ()
		{
			animationSequence.Kill(false);
		}
		
		void UpdateEventUI (bool animate)
		{
			var id = allSubEvents[eventIndex].rewardId;
			var claimed = Cosmetics.IsUnlocked(id);
			
			// Locked rewards show their icon tinted black, unlocked ones in full colour.
			icon.color = claimed ? Color.white : Color.black;
			
			// Resets all three cosmetic slots first; the three Update calls after it each act only
			// if id is of their type, so only the reward's own slot changes.
			ResetAllCosmetics();
			
			UpdatePlayerMesh(id);
			UpdatePlayerCircle(id);
			UpdatePlayerFace(id);
			
			panelBubble.gameObject.SetActive(true);
			
			var mission = MissionSet.Current.GetData(id);
			textMission.text = MissionSet.Current.ToString(id);
			textPercentage.text = mission.value.Format() + "/" + mission.target.Format();
			sliderPercentage.value = 0f;
			// The bar restarts at zero and fills to value divided by target over 0.25 s.
			sliderPercentage.DOValue(mission.value/ mission.target, 0.25f);
			
			buttonBuy.gameObject.SetActive(false);
			buttonPlay.gameObject.SetActive(false);
			textComplete.gameObject.SetActive(false);
			buttonCheckmark.gameObject.SetActive(false);
			
			// Unlocked rewards show the completed text and checkmark instead of the play button.
			if (!claimed)
			{
				buttonPlay.gameObject.SetActive(true);
			}
			else
			{
				textComplete.gameObject.SetActive(true);
				buttonCheckmark.gameObject.SetActive(true);
			}
			
			if (animate)
			{
				AnimatePlayers();
				
				// DOKill stops a tween still running from a quick earlier page change before the
				// element restarts at half scale.
				panelBubble.transform.DOKill();
				panelBubble.transform.localScale = Vector3.one * 0.5f;
				panelBubble.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				canvasGroupBubble.DOFade(1f, 0.25f);
				
				textComplete.transform.DOKill();
				textComplete.transform.localScale = Vector3.one * 0.5f;
				textComplete.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				textComplete.DOFade(1f, 0.25f);
				
				buttonCheckmark.transform.DOKill();
				buttonCheckmark.transform.localScale = Vector3.one * 0.5f;
				buttonCheckmark.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				canvasGroupCheckmark.DOFade(1f, 0.25f);
				
				buttonBuy.transform.DOKill();
				buttonBuy.transform.localScale = Vector3.one * 0.5f;
				buttonBuy.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				canvasGroupButtonBuy.DOFade(1f, 0.25f);
				
				buttonPlay.transform.DOKill();
				buttonPlay.transform.localScale = Vector3.one * 0.5f;
				buttonPlay.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
				canvasGroupButtonPlay.DOFade(1f, 0.25f);
			}
			else
			{
				panelBubble.transform.localScale = Vector3.one * 1f;
				canvasGroupBubble.alpha = 1f;
				
				buttonCheckmark.transform.localScale = Vector3.one;
				canvasGroupCheckmark.alpha = 1f;
				
				textComplete.transform.localScale = Vector3.one;
				textComplete.alpha = 1f;
				
				buttonBuy.transform.localScale = Vector3.one * 1f;
				canvasGroupButtonBuy.alpha = 1f;
				
				buttonPlay.transform.localScale = Vector3.one * 1f;
				canvasGroupButtonPlay.alpha = 1f;
			}
		}
		
		/// <summary>
		/// The defaults pass through the same type checks, so each applies only in the slot whose
		/// type it has.
		/// </summary>
		void ResetAllCosmetics ()
		{
			var defaultMesh = "cosmetic_1";
			var defaultFace = "face_1";
			var defaultCircle = "circle_1";
			
			UpdatePlayerMesh (defaultMesh);
			UpdatePlayerFace (defaultFace);
			UpdatePlayerCircle (defaultCircle);
		}
		
		void UpdatePlayerMesh (string id)
		{
			if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Cosmetics)
			{
				return;
			}
			
			for (int i = 0; i < playerMeshes.Length; ++i)
			{
				playerMeshes[i].UpdateMesh(id);
			}
		}
		
		void UpdatePlayerCircle (string id)
		{
			if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Circle)
			{
				return;
			}
			
			playerCircleRadius.UpdateColor(id);
		}
		
		void UpdatePlayerFace (string id)
		{
			if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Faces)
			{
				return;
			}
			
			for (int i = 0; i < playerFaces.Length; ++i)
			{
				playerFaces[i].UpdateFace(id);
			}
		}
		
		void AnimatePlayers ()
		{
			for (var i = 0; i < playerMeshes.Length; ++i)
			{
				var mesh = playerMeshes[i];
				
				// Finishing pending tweens runs their callbacks, so an earlier drop's OnComplete
				// re-enables idle; the next line then turns it off again, so this order matters.
				mesh.transform.DOComplete(true);
				
				allPlayerIdleComponent[i].systemEnabled = false;
				
				mesh.transform.localPosition = allPlayerOriginalPos[i] + Vector3.up * playerAnimationYOffset;
				mesh.transform.localScale = Vector3.zero;
				
				// A for loop shares one variable across iterations, so the closure captures this
				// copy to restore the right model.
				var playerIndex = i;
				
				mesh.transform.localScale = allPlayerOriginalScale[i];
				
				// After the 0.25 s drop the model gets back its captured idle settings and idle
				// motion resumes.
				mesh.transform.DOLocalMove(allPlayerOriginalPos[i], 0.25f).OnComplete(() => {
					var idleComponent = allPlayerIdleComponent[playerIndex];
					var idleData = originalIdleComponentValues[playerIndex];
					idleComponent.minAnimationTimer = idleData.minTimer;
					idleComponent.maxAnimationTimer = idleData.maxTimer;
					idleComponent.jumpPower = idleData.power;
					idleComponent.systemEnabled = true;
				});
			}
		}
		
		public void NextReward ()
		{
			// Wraps around: with 4 sub-events, index 3 goes to 0.
			eventIndex ++;
			if (eventIndex >= allSubEvents.Count)
			{
				eventIndex = 0;
			}
			
			UpdateEventUI(true);
		}
		
		public void PreviousReward ()
		{
			// Wraps around: with 4 sub-events, index 0 goes to 3.
			eventIndex --;
			if (eventIndex < 0)
			{
				eventIndex = allSubEvents.Count - 1;
			}
			
			UpdateEventUI(true);
		}
		
		public void BuyReward ()
		{
			var subEvent = allSubEvents[eventIndex];
			// Only a SUCCESS result redraws, without animation; any other result leaves the screen
			// as it was.
			IAPManager.Instance.Purchase(AppController.IapId(subEvent.iapId), (result) => {
				if (result == IAPManager.PurchaseResult.SUCCESS)
				{
					UpdateEventUI(false);
				}			
			});
		}
		
		public void PlayEvent ()
		{
			var subEvent = allSubEvents[eventIndex];
			
			// Stores the first eligible game mode as an int and saves; with no eligible modes the
			// stored mode is left as it is.
			if (subEvent.eligibleGameModes.Length > 0)
			{
				SecurePrefs.SetInt ("user_game_mode", (int)subEvent.eligibleGameModes[0]);
				AlbezaController.Instance.SaveProgress();
			}
			
			// Read by Back's completion callback to choose the loading scene over the menu.
			buttonPlayClicked = true;
			Back();
		}
		
		public void Back ()
		{
			AlbezaController.Instance.DisableInput();
		
			// Duration(true) includes loops; the intro has none, so this is 0.7 s.
			var duration = animationSequence.Duration(true);
			
			animationSequence.SmoothRewind();
			
			for(int i = 0;i < allPlayerIdleComponent.Count; i++)
			{
				allPlayerIdleComponent[i].systemEnabled = false;
			}
			
			for (int i = 0; i < playerMeshes.Length; ++i)
			{
				playerMeshes[i].transform.DOScale(0f, 0.25f).SetDelay(0.05f).SetEase(Ease.InBack);
			}
			
			// Only elements not already at zero scale are shrunk.
			if (panelBubble.transform.localScale.x > 0)
			{
				panelBubble.transform.DOKill();
				panelBubble.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
				canvasGroupBubble.DOFade(0f, 0.25f);
			}
			
			if (buttonPlay.transform.localScale.x > 0)
			{
				buttonPlay.transform.DOKill();
				buttonPlay.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
				canvasGroupButtonPlay.DOFade(0f, 0.25f);
			}
			
			if (buttonBuy.transform.localScale.x > 0)
			{
				buttonBuy.transform.DOKill();
				buttonBuy.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
				canvasGroupButtonBuy.DOFade(0f, 0.25f);
			}
			
			if (textComplete.transform.localScale.x > 0)
			{
				textComplete.transform.DOKill();
				textComplete.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
			}
			
			if (buttonCheckmark.transform.localScale.x > 0)
			{
				buttonCheckmark.transform.DOKill();
				buttonCheckmark.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
				canvasGroupCheckmark.DOFade(0f, 0.25f);
			}
			
			// Tweening a local float serves only as a timer of the intro's length, so input
			// returns and the scene changes after the rewind has played.
			DOTween.To(() => duration, x => duration = x, 0, duration).OnComplete(()=>{
				AlbezaController.Instance.EnableInput();
					
				AdditiveSceneManager.Instance.Back();
				
				if (buttonPlayClicked)
				{
					MenuController.Instance.LoadLoadingScene();
				}
				else
				{
					MenuController.Instance.ShowUserInterface();
				}
			});
		}
	}
}

/*
 * Runs the daily-challenge screen: an intro animation, a mission panel built from the current
 * mission's state, and the gift-box opening that grants coins or a cosmetic. Start hides every
 * element, plays a reusable intro sequence and then calls UpdateUI, which rebuilds the panel for
 * the current MissionStatus and is called again after a reward, a mission refresh or a day reset.
 * OpenNow runs HideUIAndAnimateGiftbox first and passes its length as the delay for ShowSkinReward
 * or ShowCoinReward. Input is disabled while these sequences run and re-enabled when they
 * complete. Back reverses the intro, shrinks whatever is visible and unloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Five;
using Albeza;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Follower
{
    /// <summary>
    /// Holds the daily-challenge UI state; isOpeningGiftbox and buttonPlayClicked are the only
    /// flags that change how later calls behave.
    /// </summary>
    public class DailyChallengeController : MonoBehaviour
    {
        /// <summary>
        /// Indexes into this array line up with allPlayerIdleComponent,
        /// originalIdleComponentValues, allPlayerOriginalPos and allPlayerOriginalScale, which
        /// Start fills in the same loop, so its length must not change after Start.
        /// </summary>
        public PlayerMeshUpdater[] playerMeshes;
        public PlayerFaceUpdater[] playerFaces;
        public PlayerRadiusDrawer playerCircleRadius;

        public AudioClip sfxGiftbox;
        public AudioClip sfxConfetti;

        public CanvasGroup overlay;

        public RectTransform particleGiftbox;
        /// <summary>
        /// Restored in HideUIAndAnimateGiftbox, because the previous opening shrinks the particle
        /// to zero.
        /// </summary>
        private Vector3 originalParticleGiftboxScale;
        public RectTransform particleConfetti;
        private Vector3 originalParticleConfettiScale;

        public RectTransform buttonBack;
        public CanvasGroup canvasGroupButtonBack;

        public RectTransform panelCoins;
        public CanvasGroup canvasGroupPanelCoins;

        public RectTransform panelBubble;
        public CanvasGroup canvasGroupBubble;

        public RectTransform panelBubbleMission;

        public RectTransform panelGiftbox;
        public CanvasGroup canvasGroupPanelGiftbox;
        public RectTransform iconGiftboxTop;

        public RectTransform particleGiftboxSpawnpos;
        public RawImage rawImagePlayer;

        public RectTransform panelCoinReward;
        public CanvasGroup canvasGroupCoinReward;

        public RectTransform panelCoinRewardAmount;
        public CanvasGroup canvasGroupCoinRewardAmount;
        public TextMeshProUGUI textCoinRewardAmount;

        public Image imageLightSpot;
        public CanvasGroup canvasGroupLightCircle;

        public TextMeshProUGUI textYouGotCoin;
        public TextMeshProUGUI textYouGotSkin;

        public TextMeshProUGUI textNextChallengeIn;
        public TextMeshProUGUI textExpiredIn;

        public RectTransform panelTimer;
        public CanvasGroup canvasGroupTimer;
        public TextMeshProUGUI textTimer;

        public RectTransform panelButtonSkipAndPlay;
        public CanvasGroup canvasGroupSkilAndPlay;

        public RectTransform panelButtonOpenNow;
        public CanvasGroup canvasGroupOpenNow;

        public RectTransform panelButtonRefreshMission;
        public CanvasGroup canvasGroupRefreshMission;

        public RectTransform panelButtonOkay;
        public CanvasGroup canvasGroupOkay;

        public TextMeshProUGUI textMission;
        public TextMeshProUGUI textStatus;
        public Slider sliderPercentage;

        public RectTransform coinSpawnPos;

        /// <summary>
        /// Parallel lists filled in Start, one entry per element of playerMeshes, read by index in
        /// AnimatePlayers and Back.
        /// </summary>
        private List<FollowerIdleAnimationComponent> allPlayerIdleComponent;
        private List<IdleData> originalIdleComponentValues;
        private List<Vector3> allPlayerOriginalPos;
        private List<Vector3> allPlayerOriginalScale;
        /// <summary>
        /// Intro sequence with auto-kill turned off so Back can rewind it; OnDestroy must kill it
        /// explicitly.
        /// </summary>
        private Sequence animationSequence;

        /// <summary>
        /// Rest position of the gift-box lid, which HideUIAndAnimateGiftbox raises and UpdateUI
        /// puts back.
        /// </summary>
        private Vector2 originalGiftboxPos;
        private Vector3 originalGiftboxScale;
        private float originalPlayerRadius;
        /// <summary>
        /// Height above the rest position from which each player mesh drops in during
        /// AnimatePlayers.
        /// </summary>
        private float playerAnimationYOffset = 0.5f;
        /// <summary>
        /// Distance the lid rises when the box opens.
        /// </summary>
        private float giftboxYPosOffset = 100f;
        /// <summary>
        /// Set only by PlayNow; decides where Back goes once its hide timer finishes.
        /// </summary>
        private bool buttonPlayClicked;

        /// <summary>
        /// Coin amounts, each picked with equal chance by index; 5 appears twice, so a 5-coin prize
        /// has a 2 in 6 chance and each other amount 1 in 6.
        /// </summary>
        private List<int> prizepool = new(){ 30, 5, 40, 20, 50, 5 };
        /// <summary>
        /// Compared with Random.Range(0f, 1f) in OpenNow, giving roughly a 1% chance to try for a
        /// cosmetic instead of coins.
        /// </summary>
        private float chanceToGetSkins = 0.01f;
        /// <summary>
        /// True from OpenNow until Okay, so a day reset cannot rebuild the UI over a reward that is
        /// still on screen.
        /// </summary>
        private bool isOpeningGiftbox = false;

        /// <summary>
        /// Handler for the mission-set reset event. It leaves the screen alone while a claimable
        /// reward waits to be opened or a gift box is mid-opening, since UpdateUI would hide those
        /// panels.
        /// </summary>
        private void OnDaysReset()
        {
            if (HolidayEventController.Instance.MissionStatus != MissionStatus.Claimable && !isOpeningGiftbox)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Coroutine that blocks input, records the original values the later animations restore,
        /// hides every element at zero scale and alpha, then plays the intro before showing the
        /// mission panel.
        /// </summary>
        private IEnumerator Start()
        {
            // Removed again in OnDestroy, so the controller that raises the event does not keep
            // calling this destroyed object.
            HolidayEventController.Instance.onResetMissionSet.AddListener(OnDaysReset);
            // Re-enabled only after the intro finishes and UpdateUI has run.
            AlbezaController.Instance.DisableInput();

            // store original values
            originalGiftboxScale = panelGiftbox.transform.localScale;
            originalGiftboxPos = iconGiftboxTop.anchoredPosition;
            originalParticleGiftboxScale = particleGiftbox.transform.localScale;
            originalParticleConfettiScale = particleConfetti.transform.localScale;

            // initialize ui
            overlay.alpha = 0f;

            // Every panel starts at zero scale and zero alpha; the intro sequence and UpdateUI
            // grow them back.
            buttonBack.transform.localScale = Vector3.zero;
            canvasGroupButtonBack.alpha = 0f;

            panelCoins.transform.localScale = Vector3.zero;
            canvasGroupPanelCoins.alpha = 0f;

            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0f;

            textYouGotCoin.transform.localScale = Vector3.zero;
            textYouGotCoin.alpha = 0f;

            textYouGotSkin.transform.localScale = Vector3.zero;
            textYouGotSkin.alpha = 0f;

            imageLightSpot.fillAmount = 0f;
            canvasGroupLightCircle.alpha = 0f;

            panelGiftbox.transform.localScale = Vector3.zero;
            canvasGroupPanelGiftbox.alpha = 0f;

            panelCoinReward.transform.localScale = Vector3.zero;
            canvasGroupCoinReward.alpha = 0f;

            panelCoinRewardAmount.transform.localScale = Vector3.zero;
            canvasGroupCoinRewardAmount.alpha = 0f;

            textNextChallengeIn.transform.localScale = Vector3.zero;
            textNextChallengeIn.alpha = 0f;

            textExpiredIn.transform.localScale = Vector3.zero;
            textExpiredIn.alpha = 0f;

            panelTimer.transform.localScale = Vector3.zero;
            canvasGroupTimer.alpha = 0f;

            panelButtonSkipAndPlay.transform.localScale = Vector3.zero;
            canvasGroupSkilAndPlay.alpha = 0f;

            panelButtonOpenNow.transform.localScale = Vector3.zero;
            canvasGroupOpenNow.alpha = 0f;

            panelButtonRefreshMission.transform.localScale = Vector3.zero;
            canvasGroupRefreshMission.alpha = 0f;

            panelButtonOkay.transform.localScale = Vector3.zero;
            canvasGroupOkay.alpha = 0f;

            rawImagePlayer.gameObject.SetActive(false);

            // The radius is stored before being zeroed, so AnimatePlayers can grow the circle back
            // to its configured size.
            originalPlayerRadius = playerCircleRadius.radius;
            playerCircleRadius.radius = 0f;

            // Lists are pre-sized to the mesh count, and one entry is added per mesh, keeping them
            // aligned with playerMeshes.
            allPlayerIdleComponent = new List<FollowerIdleAnimationComponent>(playerMeshes.Length);
            originalIdleComponentValues = new List<IdleData>(playerMeshes.Length);
            allPlayerOriginalPos = new List<Vector3>(playerMeshes.Length);
            allPlayerOriginalScale = new List<Vector3>(playerMeshes.Length);
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                var mesh = playerMeshes[i];
                // The idle component is looked up on the mesh or its parents, and its timers and
                // jump power are copied so AnimatePlayers can restore them after a drop-in.
                var idleComponent = playerMeshes[i].GetComponentInParent<FollowerIdleAnimationComponent>();
                originalIdleComponentValues.Add(new IdleData
                {
                    minTimer = idleComponent.minAnimationTimer,
                    maxTimer = idleComponent.maxAnimationTimer,
                    power = idleComponent.jumpPower
                });

                // Idle motion stays off while the meshes are hidden; AnimatePlayers turns it back
                // on once a mesh has landed.
                idleComponent.systemEnabled = false;
                allPlayerIdleComponent.Add(idleComponent);
                allPlayerOriginalPos.Add(mesh.transform.localPosition);
                allPlayerOriginalScale.Add(mesh.transform.localScale);
                // Meshes stay invisible until a cosmetic reward shows them; their real scale is
                // kept in allPlayerOriginalScale.
                mesh.transform.localScale = Vector3.zero;
            }

            animationSequence = DOTween.Sequence();
            // Without this, DOTween would kill the sequence when it completes and Back could not
            // rewind it.
            animationSequence.SetAutoKill(false);
            // Timeline: overlay 0 to 0.25 s, back button 0.25 to 0.5 s, coin panel 0.30 to 0.55 s,
            // light spot 0.35 to 0.60 s. Each Join runs its fade alongside the tween inserted just
            // before it, so the total is 0.6 s.
            animationSequence.Insert(0f, overlay.DOFade(1f, 0.25f));
            animationSequence.Insert(0.25f, buttonBack.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupButtonBack.DOFade(1f, 0.25f));
            animationSequence.Insert(0.30f, panelCoins.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPanelCoins.DOFade(1f, 0.25f));
            animationSequence.Insert(0.35f, imageLightSpot.DOFillAmount(1f, 0.25f));
            animationSequence.Join(canvasGroupLightCircle.DOFade(1f, 0.25f));
            // Waits for the 0.6-second intro before building the mission panel, so the two sets of
            // animations do not overlap.
            yield return Wait.For(animationSequence.Duration());
            UpdateUI();
            AlbezaController.Instance.EnableInput();
        }

        /// <summary>
        /// Rebuilds the mission panel from scratch and can be called repeatedly. It first kills
        /// running tweens and zeroes every element, then grows only the parts that fit the current
        /// MissionStatus.
        /// </summary>
        private void UpdateUI()
        {
            particleConfetti.gameObject.SetActive(false);
            particleGiftbox.gameObject.SetActive(false);
            rawImagePlayer.gameObject.SetActive(false);
            // Puts the lid back after HideUIAndAnimateGiftbox raised it.
            iconGiftboxTop.anchoredPosition = originalGiftboxPos;

            // Killing before resetting stops tweens from an earlier call, a gift-box opening or a
            // reward sequence from overwriting the zeroed scale.
            panelBubble.transform.DOKill();
            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0f;

            textYouGotCoin.transform.DOKill();
            textYouGotCoin.transform.localScale = Vector3.zero;
            textYouGotCoin.alpha = 0f;

            textYouGotSkin.transform.DOKill();
            textYouGotSkin.transform.localScale = Vector3.zero;
            textYouGotSkin.alpha = 0f;

            panelGiftbox.transform.DOKill();
            panelGiftbox.transform.localScale = Vector3.zero;
            canvasGroupPanelGiftbox.alpha = 0f;

            panelCoinReward.transform.DOKill();
            panelCoinReward.transform.localScale = Vector3.zero;
            canvasGroupCoinReward.alpha = 0f;

            panelCoinRewardAmount.transform.DOKill();
            panelCoinRewardAmount.transform.localScale = Vector3.zero;
            canvasGroupCoinRewardAmount.alpha = 0f;

            textNextChallengeIn.transform.DOKill();
            textNextChallengeIn.transform.localScale = Vector3.zero;
            textNextChallengeIn.alpha = 0f;

            textExpiredIn.transform.DOKill();
            textExpiredIn.transform.localScale = Vector3.zero;
            textExpiredIn.alpha = 0f;

            panelTimer.transform.DOKill();
            panelTimer.transform.localScale = Vector3.zero;
            canvasGroupTimer.alpha = 0f;

            panelButtonSkipAndPlay.transform.DOKill();
            panelButtonSkipAndPlay.transform.localScale = Vector3.zero;
            canvasGroupSkilAndPlay.alpha = 0f;

            panelButtonOpenNow.transform.DOKill();
            panelButtonOpenNow.transform.localScale = Vector3.zero;
            canvasGroupOpenNow.alpha = 0f;

            panelButtonRefreshMission.transform.DOKill();
            panelButtonRefreshMission.transform.localScale = Vector3.zero;
            canvasGroupRefreshMission.alpha = 0f;

            panelButtonOkay.transform.DOKill();
            panelButtonOkay.transform.localScale = Vector3.zero;
            canvasGroupOkay.alpha = 0f;

            // animate
            panelBubble.transform.localScale = Vector3.one * 0.5f;
            // The bubble pops from half size rather than from zero.
            panelBubble.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
            canvasGroupBubble.DOFade(1f, 0.25f);

            var currentMission = HolidayEventController.Instance.GetCurrentMission();
            // The objective is turned into display text by the current mission set.
            textMission.text = MissionSet.Current.ToString(currentMission.objective);
            sliderPercentage.value = 0f;
            // The slider restarts at 0 on every rebuild and animates to value divided by target
            // over 0.25 s.
            sliderPercentage.DOValue(currentMission.value/currentMission.target, 0.25f);

            // Gift box and timer are shown for every status; only the text and button below depend
            // on it.
            panelGiftbox.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
            canvasGroupPanelGiftbox.DOFade(1f, 0.25f);
            panelTimer.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
            canvasGroupTimer.DOFade(1f, 0.25f);

            // Incomplete shows progress as value/target with Skip-and-Play, Claimable shows Open
            // Now, and Expired shows Refresh. Any other status shows no button at all.
            if (HolidayEventController.Instance.MissionStatus == MissionStatus.Incomplete)
            {
                textStatus.text = $"{currentMission.value.Format()}/{currentMission.target.Format()}";

                textExpiredIn.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                textExpiredIn.DOFade(1f, 0.25f);

                panelButtonSkipAndPlay.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupSkilAndPlay.DOFade(1f, 0.25f);
            }
            else if (HolidayEventController.Instance.MissionStatus == MissionStatus.Claimable)
            {
                // Claimable and Expired show the same fixed status text; they differ only in which
                // button appears.
                textStatus.text = "完成";

                textNextChallengeIn.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                textNextChallengeIn.DOFade(1f, 0.25f);

                panelButtonOpenNow.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupOpenNow.DOFade(1f, 0.25f);
            }
            else if (HolidayEventController.Instance.MissionStatus == MissionStatus.Expired)
            {
                textStatus.text = "完成";

                textNextChallengeIn.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                textNextChallengeIn.DOFade(1f, 0.25f);

                panelButtonRefreshMission.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupRefreshMission.DOFade(1f, 0.25f);
            }
        }

        /// <summary>
        /// The reset countdown text is rewritten every frame from the event controller.
        /// </summary>
        private void Update()
        {
            textTimer.text = HolidayEventController.Instance.NextResetDurationString;
        }

        /// <summary>
        /// Skip button handler: after a successful rewarded ad it marks the mission complete and
        /// opens the gift box right away. If the ad does not succeed, nothing changes.
        /// </summary>
        public void SkipMission()
        {
            AlbezaController.Instance.ShowRewardedAd(delegate(bool success)
            {
                if (success)
                {
                    // OpenNow returns without doing anything unless the status is Claimable after
                    // this call.
                    HolidayEventController.Instance.CompleteCurrentMission();
                    OpenNow();
                }
            }, "SkipDaily");
        }

        /// <summary>
        /// Play button handler: stores the mission's target game mode for the next game and leaves
        /// through Back.
        /// </summary>
        public void PlayNow()
        {
            var objective = HolidayEventController.Instance.GetCurrentMission().objective;
            // Writes the mode as an int under user_game_mode and saves it before the scene closes.
            SecurePrefs.SetInt("user_game_mode", (int)MissionSet.Current.GetMission(objective).targetGameMode);
            AlbezaController.Instance.SaveProgress();
            // Makes Back's completion callback load the loading scene instead of reshowing the
            // menu.
            buttonPlayClicked = true;
            Back();
        }

        /// <summary>
        /// Dresses the player meshes in a won cosmetic. Ids whose type is not
        /// CosmeticType.Cosmetics are ignored entirely, and the equipped circle color and face are
        /// read again from prefs.
        /// </summary>
        private void UpdatePlayerMesh(string id)
        {
            if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Cosmetics) return;
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                playerMeshes[i].UpdateMesh(id);
            }
            playerCircleRadius.UpdateColor(SecurePrefs.GetString("user_equipped_circle"));
            for (int i = 0; i < playerFaces.Length; i++)
            {
                playerFaces[i].UpdateFace(SecurePrefs.GetString("user_equipped_face"));
            }
        }

        /// <summary>
        /// Opens the gift box. It only runs when the mission is Claimable, redeems it and then
        /// picks either an unowned coin-unlock cosmetic or a coin prize.
        /// </summary>
        public void OpenNow()
        {

            if (HolidayEventController.Instance.MissionStatus != MissionStatus.Claimable) return;

            // Keeps OnDaysReset from rebuilding the UI until Okay clears this flag.
            isOpeningGiftbox = true;
            // The prize is redeemed before any animation plays.
            HolidayEventController.Instance.RedeemPrize();
            // Input stays blocked until the OnComplete of ShowSkinReward or ShowCoinReward.
            AlbezaController.Instance.DisableInput();

            var isSkinPrize = Random.Range(0f, 1f) <= chanceToGetSkins;

            var unownedCosmetics = new List<CosmeticsItem>();
            if (isSkinPrize)
            {
                var cosmetics = Cosmetics.GetAllCosmetics();
                for (int i = 0; i < cosmetics.Count; i++)
                {
                    var cosmetic = cosmetics[i];
                    // Only cosmetics unlocked with coins and not yet unlocked can be won.
                    if (cosmetic.unlockType == CosmeticsBase.UnlockedType.Coin && !cosmetic.isUnlocked())
                    {
                        unownedCosmetics.Add(cosmetic);
                    }
                }
            }

            // Runs the opening animation and returns its length, 1.5 s, which the reward sequences
            // use as their start delay.
            var delay = HideUIAndAnimateGiftbox();

            // A winning roll with no unowned candidates falls back to a coin prize.
            if (isSkinPrize && unownedCosmetics.Count > 0)
            {
                // The int overload of Random.Range excludes the upper bound, so the index falls in
                // the range 0 to Count - 1.
                var selectedIndex = Random.Range(0, unownedCosmetics.Count);
                ShowSkinReward(unownedCosmetics[selectedIndex].id, delay);
                Tracker.Instance.Log("player.getCosmetic", new Dictionary<string, object>[]
                {
                    Tracker.PayloadBasic(),
                    AppController.PayloadCosmetic(unownedCosmetics[selectedIndex].id, "daily_challenge"),
                });
                // Unlocks the cosmetic by setting user_cosmetic_ plus its id, then saves at once,
                // while the reveal is still animating.
                SecurePrefs.SetBool("user_cosmetic_" + unownedCosmetics[selectedIndex].id, true);
                AlbezaController.Instance.SaveProgress();
            }
            else
            {
                // Picks one of the six prizepool entries; for example, index 4 gives 50 coins.
                var prizeIndex = Random.Range(0, prizepool.Count);
                ShowCoinReward(prizepool[prizeIndex], delay);
            }
        }

        /// <summary>
        /// Reveals a won cosmetic after the gift-box delay. With delay 1.5 the text starts at 1.5
        /// s, the players and confetti appear at 1.6 s, and Okay finishes growing at 1.9 s, when
        /// input returns.
        /// </summary>
        private void ShowSkinReward(string id, float delay)
        {
            // Confetti is placed at the coin-reward panel's position for both kinds of reward.
            particleConfetti.anchoredPosition = panelCoinReward.anchoredPosition;

            // The player image stays hidden until the callback below, so the meshes are not shown
            // before UpdatePlayerMesh changes them.
            rawImagePlayer.gameObject.SetActive(false);

            Sequence s = DOTween.Sequence();
            s.Insert(delay, textYouGotSkin.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(textYouGotSkin.DOFade(1f, 0.25f));
            // Both callbacks fire at the same time, so the new skin, the drop-in and the confetti
            // start together.
            s.InsertCallback(
                delay + 0.1f,
                () =>
                {
                    rawImagePlayer.gameObject.SetActive(true);
                    UpdatePlayerMesh(id);
                    AnimatePlayers();
                }
            );
            s.InsertCallback(
                delay + 0.1f,
                () =>
                {
                    AudioManager.Instance.Play(sfxConfetti);
                    particleConfetti.gameObject.SetActive(true);
                }
            );
            s.Insert(delay + 0.15f, panelButtonOkay.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(canvasGroupOkay.DOFade(1f, 0.25f));
            // Restores the input disabled in OpenNow.
            s.OnComplete(() =>
            {
                AlbezaController.Instance.EnableInput();
            });
        }

        /// <summary>
        /// Reveals a coin prize after the gift-box delay. With delay 1.5: text at 1.5 s, reward
        /// panel and confetti at 1.6 s, amount at 1.7 s, Okay from 1.75 to 2.0 s, when input
        /// returns.
        /// </summary>
        private void ShowCoinReward(int amount, float delay)
        {
            particleConfetti.anchoredPosition = panelCoinReward.anchoredPosition;

            // The amount text is set before its panel grows, so it never shows an old value.
            textCoinRewardAmount.text = amount.Format();

            Sequence s = DOTween.Sequence();
            s.Insert(delay, textYouGotCoin.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(textYouGotCoin.DOFade(1f, 0.25f));
            s.Insert(delay + 0.1f, panelCoinReward.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(canvasGroupCoinReward.DOFade(1f, 0.25f));
            s.InsertCallback(
                delay + 0.1f,
                () =>
                {
                    // Coins are credited only when this callback fires, together with the coin
                    // fly-out toward PanelCoin, not when OpenNow picks the prize.
                    UserData.AddCoins(amount);
                    CurrencyEffectController.Instance.SpawnCoins(amount, coinSpawnPos.transform.position.ToVector2(),
                        PanelCoin.Instance, Color.white);
                    AudioManager.Instance.Play(sfxConfetti);
                    particleConfetti.gameObject.SetActive(true);
                }
            );

            s.Insert(delay + 0.2f, panelCoinRewardAmount.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(canvasGroupCoinRewardAmount.DOFade(1f, 0.25f));

            s.Insert(delay + 0.25f, panelButtonOkay.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            s.Join(canvasGroupOkay.DOFade(1f, 0.25f));
            s.OnComplete(() =>
            {
                AlbezaController.Instance.EnableInput();
            });
        }

        /// <summary>
        /// Hides the mission panel and plays the opening: widgets shrink during 0 to 0.25 s, the
        /// lid rises 0.25 to 0.75 s, particles and sound start at 0.75 s, and the box and particles
        /// shrink 1.25 to 1.5 s. The sequence length, 1.5 s, is returned.
        /// </summary>
        private float HideUIAndAnimateGiftbox()
        {
            // The particle is reset to its spawn point and original scale and hidden, because the
            // previous opening left it shrunk to zero.
            particleGiftbox.anchoredPosition = particleGiftboxSpawnpos.anchoredPosition;
            particleGiftbox.transform.localScale = originalParticleGiftboxScale;
            particleGiftbox.gameObject.SetActive(false);

            // Only scales are tweened here; canvas-group alphas stay as they were until UpdateUI
            // resets them.
            var s = DOTween.Sequence();
            s.Insert(0f, panelBubble.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, textExpiredIn.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, textNextChallengeIn.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, panelTimer.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, panelButtonSkipAndPlay.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, panelButtonOpenNow.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
            s.Insert(0f, panelButtonRefreshMission.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));

            // Raises the lid by giftboxYPosOffset from wherever it is now; UpdateUI returns it to
            // originalGiftboxPos before the next opening.
            s.Insert(0.25f, iconGiftboxTop.DOLocalMoveY(iconGiftboxTop.anchoredPosition.y + giftboxYPosOffset, 0.5f));

            s.InsertCallback(
                0.75f,
                () =>
                {
                    AudioManager.Instance.Play(sfxGiftbox);
                    particleGiftbox.gameObject.SetActive(true);
                }
            );
            s.Insert(
                1.25f,
                panelGiftbox.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack)
            );
            s.Insert(
                1.25f,
                particleGiftbox.DOScale(0f, 0.25f).SetEase(Ease.InBack)
            );

            // The reward sequences begin only after this duration.
            return s.Duration();
        }

        /// <summary>
        /// Refresh button handler: after a successful rewarded ad it swaps in another mission and
        /// rebuilds the panel. If the ad does not succeed, nothing changes.
        /// </summary>
        public void RefreshMission()
        {
            AlbezaController.Instance.ShowRewardedAd(delegate(bool success)
            {
                if (success)
                {
                    HolidayEventController.Instance.SkipCurrentMission();
                    UpdateUI();
                }
            }, "RefreshDaily");
        }

        /// <summary>
        /// Closes a reward: clears isOpeningGiftbox so day resets update the screen again, and
        /// rebuilds the panel, which also hides the reward elements and the Okay button.
        /// </summary>
        public void Okay()
        {
            isOpeningGiftbox = false;
            UpdateUI();
        }

        /// <summary>
        /// Because the intro sequence has auto-kill off, it is killed here along with the event
        /// subscription.
        /// </summary>
        private void OnDestroy()
        {
            animationSequence.Kill();
            HolidayEventController.Instance.onResetMissionSet.RemoveListener(OnDaysReset);
        }

        /// <summary>
        /// Drops each player mesh from playerAnimationYOffset above its rest position into place,
        /// then restores its idle settings, and grows the circle radius from zero.
        /// </summary>
        private void AnimatePlayers()
        {
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                var mesh = playerMeshes[i];
                // Completing any running tween first, callbacks included, stops an earlier drop-in
                // from finishing on top of this one.
                mesh.transform.DOComplete(true);
                // Idle motion is off during the drop so it cannot fight the position tween.
                allPlayerIdleComponent[i].systemEnabled = false;
                mesh.transform.localPosition = allPlayerOriginalPos[i] + Vector3.up * playerAnimationYOffset;
                // The mesh is zeroed and then at once given its stored scale, so it shows at full
                // size from the start of the drop.
                mesh.transform.localScale = Vector3.zero;

                // Copies the loop index so each OnComplete closure reads its own mesh's entries; a
                // C# for loop shares one variable across iterations.
                var playerIndex = i;

                mesh.transform.localScale = allPlayerOriginalScale[i];
                // After 0.25 s the idle component gets back the timers and jump power saved in
                // Start and is enabled again.
                mesh.transform.DOLocalMove(allPlayerOriginalPos[i], 0.25f)
                    .OnComplete(() =>
                    {
                        var idleComponent = allPlayerIdleComponent[playerIndex];
                        var originalIdleData = originalIdleComponentValues[playerIndex];
                        idleComponent.minAnimationTimer = originalIdleData.minTimer;
                        idleComponent.maxAnimationTimer = originalIdleData.maxTimer;
                        idleComponent.jumpPower = originalIdleData.power;
                        idleComponent.systemEnabled = true;
                    });
            }

            // The radius always restarts from zero so the OutBack ease overshoots and settles on
            // the stored size.
            playerCircleRadius.radius = 0f;
            DOTween.To(() => playerCircleRadius.radius, x => playerCircleRadius.radius = x, originalPlayerRadius, 0.25f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Leaves the screen: blocks input, rewinds the intro, shrinks every element that is still
        /// visible, then unloads the scene once a timer as long as the intro has run.
        /// </summary>
        public void Back()
        {
            AlbezaController.Instance.DisableInput();
            // The duration is read before rewinding, and later drives the exit timer: 0.6 s for
            // the intro above.
            var duration = animationSequence.Duration();
            animationSequence.SmoothRewind();

            // Idle motion is stopped so it does not move the meshes while they shrink.
            for (var i = 0; i < allPlayerIdleComponent.Count; i++)
            {
                allPlayerIdleComponent[i].systemEnabled = false;
            }

            for (var i = 0; i < playerMeshes.Length; i++)
            {
                playerMeshes[i].transform.DOScale(0f, 0.25f).SetEase(Ease.InBack).SetDelay(0.05f);
            }

            // Each element is animated out only if its x scale is above zero, so hidden elements
            // are not tweened. Its running tweens are killed first so a reveal cannot grow it
            // again.
            if (panelBubble.transform.localScale.x > 0f)
            {
                panelBubble.transform.DOKill();
                panelBubble.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupBubble.DOFade(0f, 0.25f);
            }

            if (panelGiftbox.transform.localScale.x > 0f)
            {
                panelGiftbox.transform.DOKill();
                panelGiftbox.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupPanelGiftbox.DOFade(0f, 0.25f);
            }

            if (panelCoinReward.transform.localScale.x > 0f)
            {
                panelCoinReward.transform.DOKill();
                panelCoinReward.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupCoinReward.DOFade(0f, 0.25f);
            }

            if (textExpiredIn.transform.localScale.x > 0f)
            {
                textExpiredIn.transform.DOKill();
                textExpiredIn.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                textExpiredIn.DOFade(0f, 0.25f);
            }

            if (textNextChallengeIn.transform.localScale.x > 0f)
            {
                textNextChallengeIn.transform.DOKill();
                textNextChallengeIn.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                textNextChallengeIn.DOFade(0f, 0.25f);
            }

            if (panelTimer.transform.localScale.x > 0f)
            {
                panelTimer.transform.DOKill();
                panelTimer.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupTimer.DOFade(0f, 0.25f);
            }

            if (panelButtonSkipAndPlay.transform.localScale.x > 0f)
            {
                panelButtonSkipAndPlay.transform.DOKill();
                panelButtonSkipAndPlay.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupSkilAndPlay.DOFade(0f, 0.25f);
            }

            if (panelButtonOpenNow.transform.localScale.x > 0f)
            {
                panelButtonOpenNow.transform.DOKill();
                panelButtonOpenNow.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupOpenNow.DOFade(0f, 0.25f);
            }

            if (panelButtonRefreshMission.transform.localScale.x > 0f)
            {
                panelButtonRefreshMission.transform.DOKill();
                panelButtonRefreshMission.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupRefreshMission.DOFade(0f, 0.25f);
            }

            if (panelButtonOkay.transform.localScale.x > 0f)
            {
                panelButtonOkay.transform.DOKill();
                panelButtonOkay.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupOkay.DOFade(0f, 0.25f);
            }

            if (panelCoinRewardAmount.transform.localScale.x > 0)
            {
                panelCoinRewardAmount.transform.DOKill();
                panelCoinRewardAmount.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupCoinRewardAmount.DOFade(0f, 0.25f);
            }

            if (textYouGotCoin.transform.localScale.x > 0)
            {
                textYouGotCoin.transform.DOKill();
                textYouGotCoin.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                textYouGotCoin.DOFade(0f, 0.25f);
            }
            if (textYouGotSkin.transform.localScale.x > 0)
            {
                textYouGotSkin.transform.DOKill();
                textYouGotSkin.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                textYouGotSkin.DOFade(0f, 0.25f);
            }

            // The circle shrinks only if it was visible.
            if (playerCircleRadius.radius > 0f)
                DOTween.To(() => { return playerCircleRadius.radius; }, x => playerCircleRadius.radius = x, 0f, 0.25f)
                    .SetEase(Ease.OutBack);

            // This tween changes only a local copy and serves as a timer. It counts the intro
            // duration down to zero, which covers the 0.25-second hides and the 0.05-second mesh
            // delay, before the scene is unloaded.
            DOTween.To(() => { return duration; }, x => duration = x, 0f, duration)
                .OnComplete(() =>
                {
                    AlbezaController.Instance.EnableInput();
                    SceneManager.UnloadSceneAsync("DailyChallenge");
                    // The loading scene follows PlayNow; any other way out returns to the menu
                    // interface.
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

        /// <summary>
        /// Snapshot of one idle component's timers and jump power, taken in Start and written back
        /// after each drop-in.
        /// </summary>
        private struct IdleData
        {
            public float minTimer;
            public float maxTimer;
            public float power;
        }
    }
}

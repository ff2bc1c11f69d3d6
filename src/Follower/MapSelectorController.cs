/*
 * Drives a map picker screen: it shows one entry of the map list at a time, lets the player page
 * through it, and offers select, equip or buy depending on the map's unlock state and the saved
 * scene name under "user_map_scene_name". Start blocks input, finds the saved map, builds a
 * staggered intro animation and, once it completes, reveals the map content and re-enables input.
 * NextMap and PreviousMap move a shared index and redraw through UpdateMapUI and then
 * UpdateButtonAndBubbleUI, always in that order. Back rewinds the intro, shrinks whatever is still
 * visible, and only after the intro's full length has elapsed hands control back to the scene
 * manager and menu.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Five;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class MapSelectorController : MonoBehaviour
    {
        public CanvasGroup overlay;
        
        /// <summary>
        /// Each RectTransform below is paired with a CanvasGroup, so an element can be scaled and
        /// faded together; Back reads the transform's x scale to decide whether the element is
        /// still showing.
        /// </summary>
        public RectTransform buttonBack;
        public CanvasGroup canvasGroupButtonBack;
        
        public RectTransform panelCoins;
        public CanvasGroup canvasGroupPanelCoins;
        
        public RectTransform buttonPreviousMap;
        public CanvasGroup canvasGroupPreviousMap;
        
        public RectTransform buttonNextMap;
        public CanvasGroup canvasGroupNextMap;
        
        public RectTransform panelBubble;
        public CanvasGroup canvasGroupBubble;
        
        public RectTransform panelBubbleMission;
        public RectTransform panelBubbleBuy;
        
        public RectTransform buttonBuy;
        public CanvasGroup canvasGroupButtonBuy;
        
        public RectTransform buttonSelect;
        public CanvasGroup canvasGroupButtonSelect;
        
        public RectTransform buttonEquip;
        public CanvasGroup canvasGroupButtonEquip;
        
        public TextMeshProUGUI textMapName;
        public Image icon;
        public GameObject iconNew;

        public TextMeshProUGUI textPrice;

        public TextMeshProUGUI textMission;
        public TextMeshProUGUI textPercentage;
        public Slider sliderPercentage;
        
        /// <summary>
        /// Filled once in Start and never changed afterwards; every method indexes it with
        /// mapIndex, so it must hold at least one map.
        /// </summary>
        private List<MapItem> allMaps;
        
        private IEnumerator Start()
        {
            // Input stays disabled for the whole intro and is re-enabled only after the sequence
            // finishes, so button callbacks cannot run before allMaps and mapIndex are ready.
            Singleton<Albeza.AlbezaController>.Instance.DisableInput();
            
            allMaps = Map.GetAllMaps();
            
            // If no map matches the saved scene name, mapIndex keeps its default of 0 and the
            // first map is shown.
            string userMapSceneName = SecurePrefs.GetString("user_map_scene_name");
            for (int i = 0; i < allMaps.Count; i++)
            {
                if (allMaps[i].mapSceneName == userMapSceneName)
                {
                    mapIndex = i;
                    break;
                }
            }
            // Content is filled in without animation here because the scales are zeroed just
            // below; the animated reveal happens after the intro completes.
            UpdateMapUI(false);
            UpdateButtonAndBubbleUI(false);
            
            overlay.alpha = 0;
            buttonBack.transform.localScale = Vector3.zero;
            canvasGroupButtonBack.alpha = 0;
            panelCoins.transform.localScale = Vector3.zero;
            canvasGroupPanelCoins.alpha = 0;
            buttonPreviousMap.transform.localScale = Vector3.zero;
            canvasGroupPreviousMap.alpha = 0;
            buttonNextMap.transform.localScale = Vector3.zero;
            canvasGroupNextMap.alpha = 0;
            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0;
            buttonSelect.transform.localScale = Vector3.zero;
            canvasGroupButtonSelect.alpha = 0;
            buttonBuy.transform.localScale = Vector3.zero;
            canvasGroupButtonBuy.alpha = 0;
            buttonEquip.transform.localScale = Vector3.zero;
            canvasGroupButtonEquip.alpha = 0;
            icon.transform.localScale = Vector3.zero;
            textMapName.transform.localScale = Vector3.zero;
            textMapName.alpha = 0;
            
            animationSequence = DOTween.Sequence();
            // Auto-kill is off so the sequence survives completion and Back can rewind it;
            // OnDestroy kills it explicitly for the same reason.
            animationSequence.SetAutoKill(false);
            
            // Timeline: overlay fades over 0–0.25s, then back, coins, previous and next start
            // 0.05s apart (0.25, 0.3, 0.35, 0.4), each lasting 0.25s, so the whole intro ends at
            // 0.65s.
            animationSequence.Insert(0.0f,  overlay.DOFade(1.0f, 0.25f));
            
            animationSequence.Insert(0.25f, buttonBack.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack));
            // Join places the fade at the same start time as the scale inserted just before it, so
            // each element grows and fades in together.
            animationSequence.Join(canvasGroupButtonBack.DOFade(1.0f, 0.25f));
            
            animationSequence.Insert(0.3f, panelCoins.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPanelCoins.DOFade(1.0f, 0.25f));

            animationSequence.Insert(0.35f, buttonPreviousMap.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPreviousMap.DOFade(1.0f, 0.25f));

            animationSequence.Insert(0.40f, buttonNextMap.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupNextMap.DOFade(1.0f, 0.25f));

            yield return animationSequence.WaitForCompletion();
            
            UpdateMapUI(true);
            UpdateButtonAndBubbleUI(true);
            
            Singleton<Albeza.AlbezaController>.Instance.EnableInput();
            
            // Calls the static Java method "mediaLoadInter" on the named Android class once the
            // screen is interactive.
            new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("mediaLoadInter");
        }
        
        /// <summary>
        /// Declared with three tuning fields but not referenced anywhere else in this class.
        /// </summary>
        private struct IdleData
        {
            public float minTimer;
            public float maxTimer;
            public float power;
        }
        
        /// <summary>
        /// Built in Start and reused by Back; it is assigned only after the first yield-free part
        /// of Start, so Back or OnDestroy rely on Start having run.
        /// </summary>
        private Sequence animationSequence;

        void OnDestroy()
        {
            animationSequence.Kill();
        }
        
        /// <summary>
        /// Current position in allMaps; NextMap and PreviousMap keep it within 0..Count-1 by
        /// wrapping.
        /// </summary>
        private int mapIndex;
        private static TweenCallback cachedCallback;

        /// <summary>
        /// Refreshes the icon, name and "new" badge for the map at mapIndex. With animate true the
        /// icon and name restart from half size and grow back with an overshoot, killing any
        /// running tweens first so rapid paging does not stack them.
        /// </summary>
        void UpdateMapUI(bool animate)
        {
            MapItem currentMap = allMaps[mapIndex];
            
            string userMapSceneName = SecurePrefs.GetString("user_map_scene_name");
            
            Debug.Log("!$! MapSelectorController UpdateMapUI====" + userMapSceneName);
            
            icon.sprite = Map.GetMapIcon(currentMap.id);
            // Resets the tint to white on every redraw; UpdateButtonAndBubbleUI may turn it black
            // for mission maps, which is why it must run after this method.
            icon.color = Color.white;
            textMapName.text = currentMap.mapName.ToUpper();
            
            Debug.Log("!$! UpdateMapUI ===" + textMapName.text);
            
            // force is the inverse of animate, so the badge snaps instantly when content is drawn
            // without animation.
            UpdateIconNew(currentMap.isNewAndNotEquipped(), !animate);
            if (animate)
            {
                icon.transform.DOKill();
                icon.transform.localScale = Vector3.one * 0.5f;
                icon.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                icon.DOFade(1.0f, 0.25f);

                textMapName.transform.DOKill();
                textMapName.transform.localScale = Vector3.one * 0.5f;
                textMapName.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                textMapName.DOFade(1.0f, 0.25f);

                Debug.Log("!$! UpdateMapUI ===" + textMission.text);
            }
        }

        /// <summary>
        /// Decides which action the current map offers: an unlocked map shows Equip if it is the
        /// saved one and Select otherwise; a locked map shows the bubble with either mission
        /// progress or a price and Buy button.
        /// </summary>
        void UpdateButtonAndBubbleUI(bool animate)
        {
            MapItem currentMap = allMaps[mapIndex];
            string userMapSceneName = SecurePrefs.GetString("user_map_scene_name");
            
            // Safety reset
            buttonSelect.gameObject.SetActive(false);
            buttonEquip.gameObject.SetActive(false);
            buttonBuy.gameObject.SetActive(false);
            panelBubble.gameObject.SetActive(false);
            
            if (currentMap.isUnlocked())
            {
                if (currentMap.mapSceneName != userMapSceneName)
                {
                    buttonSelect.gameObject.SetActive(true);
                }
                else
                {
                    buttonEquip.gameObject.SetActive(true);
                }
            }
            else
            {
                panelBubble.gameObject.SetActive(true);
                panelBubbleBuy.gameObject.SetActive(false);
                panelBubbleMission.gameObject.SetActive(false);
                if (currentMap.isMission())
                {
                    panelBubbleMission.gameObject.SetActive(true);
                    // Mission maps show progress text such as value/target and animate the slider
                    // from 0 to value divided by target over 0.25s; the icon is darkened to mark
                    // it as locked.
                    Mission.Data missionData = MissionSet.Current.GetData(currentMap.id);
                    textMission.text = MissionSet.Current.ToString(currentMap.id);
                    textPercentage.text = missionData.value.Format() + "/" + missionData.target.Format();
                    sliderPercentage.value = 0;
                    sliderPercentage.DOValue(missionData.value / missionData.target, 0.25f);
                    icon.color = Color.black;
                }
                else
                {
                    buttonBuy.gameObject.SetActive(true);
                    panelBubbleBuy.gameObject.SetActive(true);
                    textPrice.text = currentMap.price.Format();
                }
            }
            
            // All four elements are reset and scaled up regardless of which ones were activated
            // above, so inactive ones also end at full scale.
            if (animate)
            {
                buttonSelect.transform.DOKill();
                buttonSelect.transform.localScale = Vector3.one * 0.5f;
                buttonSelect.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupButtonSelect.DOFade(1.0f, 0.25f);
                
                buttonEquip.transform.DOKill();
                buttonEquip.transform.localScale = Vector3.one * 0.5f;
                buttonEquip.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupButtonEquip.DOFade(1.0f, 0.25f);
                
                buttonBuy.transform.DOKill();
                buttonBuy.transform.localScale = Vector3.one * 0.5f;
                buttonBuy.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupButtonBuy.DOFade(1.0f, 0.25f);
                
                panelBubble.transform.DOKill();
                panelBubble.transform.localScale = Vector3.one * 0.5f;
                panelBubble.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupBubble.DOFade(1.0f, 0.25f);
            }
        }
        
        /// <summary>
        /// Shows or hides the "new" badge by scale only; show starts from zero and grows with an
        /// overshoot, hide shrinks from its current scale. force gives a duration of 0 so the
        /// change lands at once instead of over 0.1s.
        /// </summary>
        void UpdateIconNew(bool show, bool force)
        {
            iconNew.transform.DOKill();
            float duration = !force ? 0.1f : 0.0f;
            if (show)
            {
                iconNew.transform.localScale = Vector3.zero;
                iconNew.transform.DOScale(1.0f, duration).SetEase(Ease.OutBack);
            }
            else
            {
                iconNew.transform.DOScale(0.0f, duration).SetEase(Ease.InBack);
            }
        }
        
        /// <summary>
        /// Wraps forward: with five maps, index 4 becomes 0.
        /// </summary>
        public void NextMap()
        {
            mapIndex++;
            if (mapIndex >= allMaps.Count)
            {
                mapIndex = 0;
            }
            UpdateMapUI(true);
            UpdateButtonAndBubbleUI(true);
        }
        
        /// <summary>
        /// Wraps backward: with five maps, index 0 becomes 4.
        /// </summary>
        public void PreviousMap()
        {
            mapIndex--;
            if (mapIndex < 0)
            {
                mapIndex = allMaps.Count - 1;
            }
            UpdateMapUI(true);
            UpdateButtonAndBubbleUI(true);
        }

        /// <summary>
        /// Buys the shown map if it is locked and the player can afford it, then unlocks and equips
        /// it in one step. Coins equal to the price are enough: 100 coins for a 100-coin map leaves
        /// 0. Otherwise the shop opens and nothing changes.
        /// </summary>
        public void BuyMap()
        {
            MapItem currentMap = allMaps[mapIndex];
            if (currentMap.isUnlocked()) return;
            if (UserData.Coins >= currentMap.price)
            {
                UserData.AddCoins(-currentMap.price);
                
                Map.UnlockMap(currentMap.id);
                Map.EquipMap(currentMap.id);
                
                // The map content isn't re-animated after a purchase; only the buttons and bubble
                // change state, and the menu refreshes its map view as EquipMap has it do.
                UpdateMapUI(false);
                UpdateButtonAndBubbleUI(true);
                SceneSingleton<MenuController>.Instance.SetMapMenu();
            }
            else
            {
                Singleton<AppController>.Instance.OpenShop();
            }
        }
        
        /// <summary>
        /// Equips the shown map only if it is unlocked; after Map.EquipMap the saved scene name
        /// matches, so the redraw shows Equip instead of Select.
        /// </summary>
        public void EquipMap()
        {
            MapItem currentMap = allMaps[mapIndex];
            if (!currentMap.isUnlocked()) return;
            
            Map.EquipMap(currentMap.id);
            
            UpdateMapUI(false);
            UpdateButtonAndBubbleUI(true);
            
            SceneSingleton<MenuController>.Instance.SetMapMenu();
        }
        
        /// <summary>
        /// Plays the exit: input is blocked, the intro sequence runs backwards, and every element
        /// whose x scale is above 0 shrinks over 0.25s.
        /// </summary>
        public void Back()
        {
            Singleton<Albeza.AlbezaController>.Instance.DisableInput();
            
            // Duration(true) includes loops, so this is the full intro length (0.65s with the
            // timeline in Start), used below as the wait time.
            float playDuration = animationSequence.Duration(true);
            animationSequence.SmoothRewind();
            
            if (panelBubble.transform.localScale.x > 0)
            {
                panelBubble.transform.DOKill();
                panelBubble.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupBubble.DOFade(0.0f, 0.25f);
            }
            
            if (buttonSelect.transform.localScale.x > 0)
            {
                buttonSelect.transform.DOKill();
                buttonSelect.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonSelect.DOFade(0.0f, 0.25f);
            }
            
            if (buttonBuy.transform.localScale.x > 0)
            {
                buttonBuy.transform.DOKill();
                buttonBuy.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonBuy.DOFade(0.0f, 0.25f);
            }
            
            if (buttonEquip.transform.localScale.x > 0)
            {
                buttonEquip.transform.DOKill();
                buttonEquip.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonEquip.DOFade(0.0f, 0.25f);
            }
            
            if (iconNew.transform.localScale.x > 0)
            {
                iconNew.transform.DOKill();
                iconNew.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
            }
            
            if (icon.transform.localScale.x > 0)
            {
                icon.transform.DOKill();
                icon.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
            }

            if (textMapName.transform.localScale.x > 0)
            {
                textMapName.transform.DOKill();
                textMapName.transform.DOScale(0.0f, 0.25f).SetEase(Ease.InBack);
            }
            
            // A dummy tween counts playDuration down to 0 over playDuration seconds, acting as a
            // timer so input returns and navigation happens only after the rewind has finished.
            DOTween.To(() => { return playDuration; }, x => playDuration = x, 0.0f, playDuration)
                .OnComplete(() =>
                {
                    Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                    
                    // Leaves this additive scene first, then shows the menu interface again.
                    Singleton<AdditiveSceneManager>.Instance.Back();
                    SceneSingleton<MenuController>.Instance.ShowUserInterface();
                });
        }
    }
}

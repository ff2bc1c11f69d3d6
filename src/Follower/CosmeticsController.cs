using DG.Tweening;
using Five;
using Albeza;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class CosmeticsController : MonoBehaviour
    {
        public UnityEngine.UI.Image[] buttonTypes;
        public Color activeButtonColor;
        public Color inactiveButtonColor;
        public PlayerMeshUpdater[] playerMeshes;
        public PlayerFaceUpdater[] playerFaces;
        public PlayerRadiusDrawer playerCircleRadius;
        public CanvasGroup overlay;
        public RectTransform buttonBack;
        public CanvasGroup canvasGroupButtonBack;
        public RectTransform panelCoins;
        public CanvasGroup canvasGroupPanelCoins;
        public RectTransform buttonPreviousCosmetic;
        public CanvasGroup canvasGroupPreviousCosmetic;
        public RectTransform buttonNextCosmetic;
        public CanvasGroup canvasGroupNextCosmetic;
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
        public RectTransform buttonWatchAd;
        public CanvasGroup canvasGroupButtonWatchAd;
        public RectTransform panelFreePremium;
        public UnityEngine.UI.Image imageButtonCosmeticFree;
        public RectTransform buttonCosmeticFree;
        public CanvasGroup canvasGroupCosmeticFree;
        public UnityEngine.UI.Image imageButtonCosmeticPremium;
        public RectTransform buttonCosmeticPremium;
        public CanvasGroup canvasGroupCosmeticPremium;
        public RawImage icon;
        public GameObject iconNew;
        public TextMeshProUGUI textPrice;
        public TextMeshProUGUI textMission;
        public TextMeshProUGUI textPercentage;
        public Slider sliderPercentage;

        private List<CosmeticsItem> allCosmetics;
        private List<FaceItems> allFaces;
        private List<CircleItems> allCircles;
        private List<CosmeticsItem> allCosmeticsFree;
        private List<CosmeticsItem> allCosmeticsPremium;
        private List<FollowerIdleAnimationComponent> allPlayerIdleComponent;
        private List<IdleData> originalIdleComponentValues;
        private List<Vector3> allPlayerOriginalPos;
        private List<Vector3> allPlayerOriginalScale;
        private Sequence animationSequence;
        private RectTransform[] rectButtonTypes;
        private CanvasGroup[] canvasGroupButtonTypes;
        private int typeIndex;
        private int cosmeticIndex;
        private int faceIndex;
        private int circleIndex;
        private float playerAnimationYOffset = 0.5f;
        private struct SelectedCosmeticData
        {
            public CosmeticsBase.RarityType type;
            public List<CosmeticsItem> selectedList;
            public int index;
        }
        private SelectedCosmeticData selectedCosmeticData;
        private struct IdleData
        {
            public float minTimer;
            public float maxTimer;
            public float power;
        }

        private bool addListenerToShopFreeCoin;

        private void Initialize()
        {
            Debug.Log("!$! CosmeticsController Initialize =============================");
            allCosmetics = Cosmetics.GetAllCosmetics();
            allFaces = Cosmetics.GetAllFaces();
            allCircles = Cosmetics.GetAllCircles();

            for (int i = 0; i < allCosmetics.Count;)
            {
                CosmeticsItem cosmeticsItem = allCosmetics[i];
                if (cosmeticsItem.isLockHidden && !cosmeticsItem.isUnlocked())
                {
                    allCosmetics.RemoveAt(i);
                    continue;
                }
                i++;
            }
            for (int i = 0; i < allCircles.Count;)
            {
                CircleItems circleItem = allCircles[i];
                if (circleItem.isLockHidden && !circleItem.isUnlocked())
                {
                    allCircles.RemoveAt(i);
                    continue;
                }
                i++;
            }
            for (int i = 0; i < allFaces.Count;)
            {
                FaceItems faceItem = allFaces[i];
                if (faceItem.isLockHidden && !faceItem.isUnlocked())
                {
                    allFaces.RemoveAt(i);
                    continue;
                }
                i++;
            }

            allCosmeticsFree = new List<CosmeticsItem>(allCosmetics.Count);
            allCosmeticsPremium = new List<CosmeticsItem>(allCosmetics.Count);
            for (int i = 0; i < allCosmetics.Count; i++)
            {
                CosmeticsItem cosmeticsItem = allCosmetics[i];
                if (cosmeticsItem.rarityType == CosmeticsBase.RarityType.Free)
                {
                    allCosmeticsFree.Add(cosmeticsItem);
                }
                else if (cosmeticsItem.rarityType == CosmeticsBase.RarityType.Premium)
                {
                    allCosmeticsPremium.Add(cosmeticsItem);
                }
            }
#if UNITY_ANDROID
            AndroidJavaClass bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
            bridge.CallStatic("mediaLoadInter");
#endif
        }

        private void OnIAPPurchased()
        {
            Initialize();
            ResetAllCosmetics();
            UpdateUITypes();
            AnimatePlayers();
            UpdatePlayerMesh(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateCosmetic(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateIconNew(selectedCosmeticData.selectedList[selectedCosmeticData.index].isNewAndNotEquipped(), false);
            UpdatePanelFreePremium(false);
        }

        private IEnumerator IE_start()
        {

            UpdateIconNew(false, true);

            Five.Singleton<AlbezaController>.Instance.DisableInput();
            Five.Singleton<AppController>.Instance.OnReceiptValidatedExceptCoin += OnIAPPurchased;

            Initialize();
            ResetAllCosmetics();

            UpdateUITypes();

            overlay.alpha = 0;
            buttonBack.transform.localScale = Vector3.zero;
            canvasGroupButtonBack.alpha = 0;
            panelCoins.transform.localScale = Vector3.zero;
            canvasGroupPanelCoins.alpha = 0;
            buttonPreviousCosmetic.transform.localScale = Vector3.zero;
            canvasGroupPreviousCosmetic.alpha = 0;
            buttonNextCosmetic.transform.localScale = Vector3.zero;
            canvasGroupNextCosmetic.alpha = 0;
            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0;
            buttonSelect.transform.localScale = Vector3.zero;
            canvasGroupButtonSelect.alpha = 0;
            buttonBuy.transform.localScale = Vector3.zero;
            canvasGroupButtonBuy.alpha = 0;
            buttonEquip.transform.localScale = Vector3.zero;
            canvasGroupButtonEquip.alpha = 0;
            buttonWatchAd.transform.localScale = Vector3.zero;
            canvasGroupButtonWatchAd.alpha = 0;
            buttonCosmeticFree.transform.localScale = Vector3.zero;
            canvasGroupCosmeticFree.alpha = 0;
            buttonCosmeticPremium.transform.localScale = Vector3.zero;
            canvasGroupCosmeticPremium.alpha = 0;

            rectButtonTypes = new RectTransform[buttonTypes.Length];
            canvasGroupButtonTypes = new CanvasGroup[buttonTypes.Length];
            for (int i = 0; i < buttonTypes.Length; i++)
            {
                UnityEngine.UI.Image image = buttonTypes[i];
                rectButtonTypes[i] = image.GetComponent<RectTransform>();
                canvasGroupButtonTypes[i] = image.GetComponent<CanvasGroup>();
                rectButtonTypes[i].transform.localScale = Vector3.zero;
                canvasGroupButtonTypes[i].alpha = 0;
            }

            float oldCircleRadius = playerCircleRadius.radius;
            playerCircleRadius.radius = 0;

            allPlayerIdleComponent = new List<FollowerIdleAnimationComponent>(playerMeshes.Length);
            originalIdleComponentValues = new List<IdleData>(playerMeshes.Length);
            allPlayerOriginalPos = new List<Vector3>(playerMeshes.Length);
            allPlayerOriginalScale = new List<Vector3>(playerMeshes.Length);
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                PlayerMeshUpdater playerMeshUpdater = playerMeshes[i];
                FollowerIdleAnimationComponent followerIdleAnimationComponent = playerMeshes[i].GetComponentInParent<FollowerIdleAnimationComponent>();
                originalIdleComponentValues.Add(new IdleData()
                {
                    minTimer = followerIdleAnimationComponent.minAnimationTimer,
                    maxTimer = followerIdleAnimationComponent.maxAnimationTimer,
                    power = followerIdleAnimationComponent.jumpPower,
                });
                followerIdleAnimationComponent.systemEnabled = false;
                allPlayerIdleComponent.Add(followerIdleAnimationComponent);
                allPlayerOriginalPos.Add(playerMeshUpdater.transform.localPosition);
                allPlayerOriginalScale.Add(playerMeshUpdater.transform.localScale);
                playerMeshUpdater.transform.localScale = Vector3.zero;
            }

            animationSequence = DOTween.Sequence();
            animationSequence.SetAutoKill(false);
            animationSequence.Insert(0f, overlay.DOFade(1f, 0.25f));
            animationSequence.Insert(0.25f, buttonBack.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupButtonBack.DOFade(1f, 0.25f));
            animationSequence.Insert(0.30f, panelCoins.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPanelCoins.DOFade(1f, 0.25f));
            animationSequence.Insert(0.35f, buttonPreviousCosmetic.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPreviousCosmetic.DOFade(1f, 0.25f));
            animationSequence.Insert(0.40f, buttonNextCosmetic.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupNextCosmetic.DOFade(1f, 0.25f));
            for (int i = 0; i < buttonTypes.Length; i++)
            {
                animationSequence.Insert(0.6f + (i * 0.03f), rectButtonTypes[i].DOScale(1f, 0.25f).SetEase(Ease.OutBack));
                animationSequence.Join(canvasGroupButtonTypes[i].DOFade(1f, 0.25f));
            }
            animationSequence.Insert(0.65f, DOTween.To(() => playerCircleRadius.radius, x => playerCircleRadius.radius = x, oldCircleRadius, 0.25f).SetEase(Ease.OutBack));

            UpdatePanelFreePremium(false, 0.5f);

            yield return animationSequence.WaitForCompletion();

            string id = Five.SecurePrefs.GetString("user_equipped_cosmetic");
            if (typeIndex == 1)
            {
                id = Five.SecurePrefs.GetString("user_equipped_circle");
            }
            else if (typeIndex == 2)
            {
                id = Five.SecurePrefs.GetString("user_equipped_face");
            }
            UpdateCosmetic(id);
            AnimatePlayers();

            Five.Singleton<AlbezaController>.Instance.EnableInput();
        }

        private IEnumerator Start()
        {
            buttonCosmeticFree.GetComponentInChildren<TMP_Text>().text = "免费";
            UpdateIconNew(false, true);

            Five.Singleton<AlbezaController>.Instance.DisableInput();
            Five.Singleton<AppController>.Instance.OnReceiptValidatedExceptCoin += OnIAPPurchased;

            Initialize();
            ResetAllCosmetics();

            UpdateUITypes();

            overlay.alpha = 0;
            buttonBack.transform.localScale = Vector3.zero;
            canvasGroupButtonBack.alpha = 0;
            panelCoins.transform.localScale = Vector3.zero;
            canvasGroupPanelCoins.alpha = 0;
            buttonPreviousCosmetic.transform.localScale = Vector3.zero;
            canvasGroupPreviousCosmetic.alpha = 0;
            buttonNextCosmetic.transform.localScale = Vector3.zero;
            canvasGroupNextCosmetic.alpha = 0;
            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0;
            buttonSelect.transform.localScale = Vector3.zero;
            canvasGroupButtonSelect.alpha = 0;
            buttonBuy.transform.localScale = Vector3.zero;
            canvasGroupButtonBuy.alpha = 0;
            buttonEquip.transform.localScale = Vector3.zero;
            canvasGroupButtonEquip.alpha = 0;
            buttonWatchAd.transform.localScale = Vector3.zero;
            canvasGroupButtonWatchAd.alpha = 0;
            buttonCosmeticFree.transform.localScale = Vector3.zero;
            canvasGroupCosmeticFree.alpha = 0;
            buttonCosmeticPremium.transform.localScale = Vector3.zero;
            canvasGroupCosmeticPremium.alpha = 0;

            rectButtonTypes = new RectTransform[buttonTypes.Length];
            canvasGroupButtonTypes = new CanvasGroup[buttonTypes.Length];
            for (int i = 0; i < buttonTypes.Length; i++)
            {
                UnityEngine.UI.Image image = buttonTypes[i];
                rectButtonTypes[i] = image.GetComponent<RectTransform>();
                canvasGroupButtonTypes[i] = image.GetComponent<CanvasGroup>();
                rectButtonTypes[i].transform.localScale = Vector3.zero;
                canvasGroupButtonTypes[i].alpha = 0;
            }

            float oldCircleRadius = playerCircleRadius.radius;
            playerCircleRadius.radius = 0;

            allPlayerIdleComponent = new List<FollowerIdleAnimationComponent>(playerMeshes.Length);
            originalIdleComponentValues = new List<IdleData>(playerMeshes.Length);
            allPlayerOriginalPos = new List<Vector3>(playerMeshes.Length);
            allPlayerOriginalScale = new List<Vector3>(playerMeshes.Length);
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                PlayerMeshUpdater playerMeshUpdater = playerMeshes[i];
                FollowerIdleAnimationComponent followerIdleAnimationComponent = playerMeshes[i].GetComponentInParent<FollowerIdleAnimationComponent>();
                originalIdleComponentValues.Add(new IdleData()
                {
                    minTimer = followerIdleAnimationComponent.minAnimationTimer,
                    maxTimer = followerIdleAnimationComponent.maxAnimationTimer,
                    power = followerIdleAnimationComponent.jumpPower,
                });
                followerIdleAnimationComponent.systemEnabled = false;
                allPlayerIdleComponent.Add(followerIdleAnimationComponent);
                allPlayerOriginalPos.Add(playerMeshUpdater.transform.localPosition);
                allPlayerOriginalScale.Add(playerMeshUpdater.transform.localScale);
                playerMeshUpdater.transform.localScale = Vector3.zero;
            }

            animationSequence = DOTween.Sequence();
            animationSequence.SetAutoKill(false);
            animationSequence.Insert(0f, overlay.DOFade(1f, 0.25f));
            animationSequence.Insert(0.25f, buttonBack.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupButtonBack.DOFade(1f, 0.25f));
            animationSequence.Insert(0.30f, panelCoins.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPanelCoins.DOFade(1f, 0.25f));
            animationSequence.Insert(0.35f, buttonPreviousCosmetic.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupPreviousCosmetic.DOFade(1f, 0.25f));
            animationSequence.Insert(0.40f, buttonNextCosmetic.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
            animationSequence.Join(canvasGroupNextCosmetic.DOFade(1f, 0.25f));
            for (int i = 0; i < buttonTypes.Length; i++)
            {
                animationSequence.Insert(0.6f + (i * 0.03f), rectButtonTypes[i].DOScale(1f, 0.25f).SetEase(Ease.OutBack));
                animationSequence.Join(canvasGroupButtonTypes[i].DOFade(1f, 0.25f));
            }
            animationSequence.Insert(0.65f, DOTween.To(() => playerCircleRadius.radius, x => playerCircleRadius.radius = x, oldCircleRadius, 0.25f).SetEase(Ease.OutBack));

            UpdatePanelFreePremium(false, 0.5f);

            yield return animationSequence.WaitForCompletion();

            string id = Five.SecurePrefs.GetString("user_equipped_cosmetic");
            if (typeIndex == 1)
            {
                id = Five.SecurePrefs.GetString("user_equipped_circle");
            }
            else if (typeIndex == 2)
            {
                id = Five.SecurePrefs.GetString("user_equipped_face");
            }
            UpdateCosmetic(id);
            AnimatePlayers();

            Five.Singleton<AlbezaController>.Instance.EnableInput();
        }

        private void OnDestroy()
        {
            animationSequence.Kill(false);
            Five.Singleton<AppController>.Instance.OnReceiptValidatedExceptCoin -= OnIAPPurchased;
        }

        private void ResetAllCosmetics()
        {
            string equippedCosmetic = Five.SecurePrefs.GetString("user_equipped_cosmetic");
            string equippedFace = Five.SecurePrefs.GetString("user_equipped_face");
            string equippedCircle = Five.SecurePrefs.GetString("user_equipped_circle");
            Debug.Log("!$! CosmeticsController ResetAllCosmetics ============" + equippedCosmetic + "==" + equippedFace + "==" + equippedCircle);
            UpdatePlayerMesh(equippedCosmetic);
            UpdatePlayerFace(equippedFace);
            UpdatePlayerCircle(equippedCircle);

            bool searchPremium = true;
            for (int i = 0; i < allCosmeticsFree.Count; i++)
            {
                CosmeticsItem cosmeticsItem = allCosmeticsFree[i];
                if (cosmeticsItem.id == equippedCosmetic)
                {
                    searchPremium = false;
                    selectedCosmeticData = new SelectedCosmeticData()
                    {
                        type = CosmeticsBase.RarityType.Free,
                        selectedList = allCosmeticsFree,
                        index = i,
                    };

                    break;
                }
            }

            if (searchPremium)
            {
                for (int i = 0; i < allCosmeticsPremium.Count; i++)
                {
                    CosmeticsItem cosmeticsItem = allCosmeticsPremium[i];
                    if (cosmeticsItem.id == equippedCosmetic)
                    {
                        selectedCosmeticData = new SelectedCosmeticData()
                        {
                            type = CosmeticsBase.RarityType.Premium,
                            selectedList = allCosmeticsPremium,
                            index = i,
                        };
                    }
                }
            }
            for (int i = 0; i < allFaces.Count; i++)
            {
                if (allFaces[i].id == equippedFace)
                {
                    faceIndex = i;
                    break;
                }
            }
            for (int i = 0; i < allCircles.Count; i++)
            {
                if (allCircles[i].id == equippedCircle)
                {
                    circleIndex = i;
                    break;
                }
            }
        }

        private void UpdatePlayerMesh(string id)
        {
            if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Cosmetics)
            {
                return;
            }
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                playerMeshes[i].UpdateMesh(id);
            }
        }

        private void UpdatePlayerCircle(string id)
        {
            if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Circle)
            {
                return;
            }
            playerCircleRadius.UpdateColor(id);
        }

        private void UpdatePlayerFace(string id)
        {
            if (Cosmetics.GetType(id) != Cosmetics.CosmeticType.Faces)
            {
                return;
            }
            for (int i = 0; i < playerFaces.Length; i++)
            {
                playerFaces[i].UpdateFace(id);
            }
        }

        public void ChangeCosmeticType(int index)
        {
            typeIndex = Mathf.Clamp(index, 0, buttonTypes.Length - 1);
            UpdateUITypes();
            ResetAllCosmetics();

            string id = Five.SecurePrefs.GetString("user_equipped_cosmetic");
            if (index == 1)
            {
                id = Five.SecurePrefs.GetString("user_equipped_circle");
            }
            else if (index == 2)
            {
                id = Five.SecurePrefs.GetString("user_equipped_face");
            }

            UpdateCosmetic(id);
            UpdatePanelFreePremium(false);
        }

        private void UpdateIconNew(bool show, bool force)
        {
            iconNew.transform.DOKill(false);
            float time = 0.1f;
            if (force == true)
            {
                time = 0f;
            }
            if (show == true)
            {
                iconNew.transform.localScale = Vector3.zero;
                iconNew.transform.DOScale(1f, time).SetEase(Ease.OutBack);
            }
            else
            {
                iconNew.transform.DOScale(0f, time).SetEase(Ease.InBack);
            }
        }

        public void OnClickCosmeticFree()
        {
            if (selectedCosmeticData.selectedList[selectedCosmeticData.index].rarityType == CosmeticsBase.RarityType.Free)
            {
                return;
            }
            string equippedCosmetic = Five.SecurePrefs.GetString("user_equipped_cosmetic");

            bool found = false;
            for (int i = 0; i < allCosmeticsFree.Count; i++)
            {
                CosmeticsItem cosmeticsItem = allCosmeticsFree[i];
                if (cosmeticsItem.id == equippedCosmetic)
                {
                    found = true;
                    selectedCosmeticData = new SelectedCosmeticData()
                    {
                        type = CosmeticsBase.RarityType.Free,
                        selectedList = allCosmeticsFree,
                        index = i,
                    };
                    break;
                }
            }
            if (!found)
            {
                selectedCosmeticData = new SelectedCosmeticData()
                {
                    type = CosmeticsBase.RarityType.Free,
                    selectedList = allCosmeticsFree,
                    index = 0,
                };
            }

            AnimatePlayers();
            UpdatePlayerMesh(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateCosmetic(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateIconNew(selectedCosmeticData.selectedList[selectedCosmeticData.index].isNewAndNotEquipped(), false);
            UpdatePanelFreePremium(false);
        }

        public void OnClickCosmeticPremium()
        {
            if (selectedCosmeticData.selectedList[selectedCosmeticData.index].rarityType == CosmeticsBase.RarityType.Premium)
            {
                return;
            }
            string equippedCosmetic = Five.SecurePrefs.GetString("user_equipped_cosmetic");

            bool found = false;
            for (int i = 0; i < allCosmeticsPremium.Count; i++)
            {
                CosmeticsItem cosmeticsItem = allCosmeticsPremium[i];
                if (cosmeticsItem.id == equippedCosmetic)
                {
                    found = true;
                    selectedCosmeticData = new SelectedCosmeticData()
                    {
                        type = CosmeticsBase.RarityType.Premium,
                        selectedList = allCosmeticsPremium,
                        index = i,
                    };
                    break;
                }
            }
            if (!found)
            {
                selectedCosmeticData = new SelectedCosmeticData()
                {
                    type = CosmeticsBase.RarityType.Premium,
                    selectedList = allCosmeticsPremium,
                    index = 0,
                };
            }

            AnimatePlayers();
            UpdatePlayerMesh(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateCosmetic(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
            UpdateIconNew(selectedCosmeticData.selectedList[selectedCosmeticData.index].isNewAndNotEquipped(), false);
            UpdatePanelFreePremium(false);
        }

        public void NextCosmetic()
        {
            if (typeIndex == 0)
            {
                selectedCosmeticData.index++;
                if (selectedCosmeticData.index >= selectedCosmeticData.selectedList.Count)
                {
                    selectedCosmeticData.index = 0;
                }
                AnimatePlayers();
                UpdatePlayerMesh(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
                UpdateCosmetic(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
                UpdateIconNew(selectedCosmeticData.selectedList[selectedCosmeticData.index].isNewAndNotEquipped(), false);
            }
            else if (typeIndex == 1)
            {
                circleIndex++;
                if (circleIndex >= allCircles.Count)
                {
                    circleIndex = 0;
                }
                UpdatePlayerCircle(allCircles[circleIndex].id);
                UpdateCosmetic(allCircles[circleIndex].id);
                UpdateIconNew(allCircles[circleIndex].isNewAndNotEquipped(), false);
            }
            else if (typeIndex == 2)
            {
                faceIndex++;
                if (faceIndex >= allFaces.Count)
                {
                    faceIndex = 0;
                }
                UpdatePlayerFace(allFaces[faceIndex].id);
                UpdateCosmetic(allFaces[faceIndex].id);
                UpdateIconNew(allFaces[faceIndex].isNewAndNotEquipped(), false);
            }
        }

        public void PreviousCosmetic()
        {
            if (typeIndex == 0)
            {
                selectedCosmeticData.index--;
                if (selectedCosmeticData.index < 0)
                {
                    selectedCosmeticData.index = selectedCosmeticData.selectedList.Count - 1;
                }
                AnimatePlayers();
                UpdatePlayerMesh(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
                UpdateCosmetic(selectedCosmeticData.selectedList[selectedCosmeticData.index].id);
                UpdateIconNew(selectedCosmeticData.selectedList[selectedCosmeticData.index].isNewAndNotEquipped(), false);
            }
            else if (typeIndex == 1)
            {
                circleIndex--;
                if (circleIndex < 0)
                {
                    circleIndex = allCircles.Count - 1;
                }
                UpdatePlayerCircle(allCircles[circleIndex].id);
                UpdateCosmetic(allCircles[circleIndex].id);
                UpdateIconNew(allCircles[circleIndex].isNewAndNotEquipped(), false);
            }
            else if (typeIndex == 2)
            {
                faceIndex--;
                if (faceIndex < 0)
                {
                    faceIndex = allFaces.Count - 1;
                }
                UpdatePlayerFace(allFaces[faceIndex].id);
                UpdateCosmetic(allFaces[faceIndex].id);
                UpdateIconNew(allFaces[faceIndex].isNewAndNotEquipped(), false);
            }
        }

        private void UpdatePanelFreePremium(bool force, float delay = 0f)
        {
            float time = 0.25f;
            if (force == true)
            {
                time = 0f;
            }
            if (typeIndex == 0)
            {
                CosmeticsBase.RarityType rarityType = selectedCosmeticData.selectedList[selectedCosmeticData.index].rarityType;
                if (rarityType == CosmeticsBase.RarityType.Free)
                {
                    imageButtonCosmeticFree.color = activeButtonColor;
                    imageButtonCosmeticPremium.color = inactiveButtonColor;
                }
                else if (rarityType == CosmeticsBase.RarityType.Premium)
                {
                    imageButtonCosmeticFree.color = inactiveButtonColor;
                    imageButtonCosmeticPremium.color = activeButtonColor;
                }
                buttonCosmeticFree.transform.DOKill(false);
                canvasGroupCosmeticFree.DOKill(false);
                buttonCosmeticPremium.transform.DOKill(false);
                canvasGroupCosmeticPremium.DOKill(false);
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(delay, buttonCosmeticFree.transform.DOScale(1f, time).SetEase(Ease.OutBack));
                sequence.Join(canvasGroupCosmeticFree.DOFade(1f, time));
                sequence.Insert(0.03f + delay, buttonCosmeticPremium.transform.DOScale(1f, time).SetEase(Ease.OutBack));
                sequence.Join(canvasGroupCosmeticPremium.DOFade(1f, time));
            }
            else
            {
                buttonCosmeticFree.transform.DOKill(false);
                canvasGroupCosmeticFree.DOKill(false);
                buttonCosmeticPremium.transform.DOKill(false);
                canvasGroupCosmeticPremium.DOKill(false);
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(delay, buttonCosmeticPremium.transform.DOScale(0f, time).SetEase(Ease.InBack));
                sequence.Join(canvasGroupCosmeticPremium.DOFade(0f, time));
                sequence.Insert(0.03f + delay, buttonCosmeticFree.transform.DOScale(0f, time).SetEase(Ease.InBack));
                sequence.Join(canvasGroupCosmeticFree.DOFade(0f, time));
            }
        }

        private void UpdateUITypes()
        {
            for (int i = 0; i < buttonTypes.Length; i++)
            {
                if (i == typeIndex)
                {
                    buttonTypes[i].color = activeButtonColor;
                }
                else
                {
                    buttonTypes[i].color = inactiveButtonColor;
                }
            }
        }

        private void AnimatePlayers()
        {
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                PlayerMeshUpdater playerMeshUpdater = playerMeshes[i];
                playerMeshUpdater.transform.DOComplete(true);
                allPlayerIdleComponent[i].systemEnabled = false;
                playerMeshUpdater.transform.localPosition = allPlayerOriginalPos[i] + Vector3.up * playerAnimationYOffset;
                playerMeshUpdater.transform.localScale = Vector3.zero;
                int playerIndex = i;

                playerMeshUpdater.transform.localScale = allPlayerOriginalScale[i];
                playerMeshUpdater.transform.DOLocalMove(allPlayerOriginalPos[i], 0.25f).OnComplete(() =>
                {
                    FollowerIdleAnimationComponent followerIdleAnimationComponent = allPlayerIdleComponent[playerIndex];
                    IdleData idleData = originalIdleComponentValues[playerIndex];
                    followerIdleAnimationComponent.minAnimationTimer = idleData.minTimer;
                    followerIdleAnimationComponent.maxAnimationTimer = idleData.maxTimer;
                    followerIdleAnimationComponent.jumpPower = idleData.power;
                    followerIdleAnimationComponent.systemEnabled = true;
                });
            }
        }

        private void UpdateCosmetic(string id)
        {
            Cosmetics.CosmeticType cosmeticType = Cosmetics.GetType(id);
            CosmeticsBase cosmeticsBase;
            string idEquipped;

            if (cosmeticType == Cosmetics.CosmeticType.Cosmetics)
            {
                cosmeticsBase = selectedCosmeticData.selectedList[selectedCosmeticData.index];
                idEquipped = Five.SecurePrefs.GetString("user_equipped_cosmetic");
            }
            else if (cosmeticType == Cosmetics.CosmeticType.Circle)
            {
                cosmeticsBase = allCircles[circleIndex];
                idEquipped = Five.SecurePrefs.GetString("user_equipped_circle");
            }
            else if (cosmeticType == Cosmetics.CosmeticType.Faces)
            {
                cosmeticsBase = allFaces[faceIndex];
                idEquipped = Five.SecurePrefs.GetString("user_equipped_face");
            }
            else
            {
                // ERROR
                return;
            }

            Debug.Log("!$! UpdateCosmetic =====" + idEquipped);
            icon.color = Color.white;

            buttonEquip.transform.DOKill(false);
            buttonSelect.transform.DOKill(false);
            buttonBuy.transform.DOKill(false);
            buttonWatchAd.transform.DOKill(false);
            panelBubble.transform.DOKill(false);
            panelBubble.transform.localScale = Vector3.zero;
            canvasGroupBubble.alpha = 0;
            buttonSelect.transform.localScale = Vector3.zero;
            canvasGroupButtonSelect.alpha = 0;
            buttonBuy.transform.localScale = Vector3.zero;
            canvasGroupButtonBuy.alpha = 0;
            buttonEquip.transform.localScale = Vector3.zero;
            canvasGroupButtonEquip.alpha = 0;
            buttonWatchAd.transform.localScale = Vector3.zero;
            canvasGroupButtonWatchAd.alpha = 0;

            if (cosmeticsBase.isUnlocked() == true)
            {
                if (cosmeticsBase.id != idEquipped)
                {
                    // SELECT
                    buttonSelect.transform.localScale = Vector3.one * 0.5f;
                    buttonSelect.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                    canvasGroupButtonSelect.DOFade(1f, 0.25f);
                }
                else
                {
                    // EQUIPPED
                    buttonEquip.transform.localScale = Vector3.one * 0.5f;
                    buttonEquip.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                    canvasGroupButtonEquip.DOFade(1f, 0.25f);
                }
            }
            else
            {
                panelBubble.transform.localScale = Vector3.one * 0.5f;
                panelBubble.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                canvasGroupBubble.DOFade(1f, 0.25f);
                panelBubbleBuy.gameObject.SetActive(false);
                panelBubbleMission.gameObject.SetActive(false);

                if (cosmeticsBase.unlockType == CosmeticsBase.UnlockedType.Coin)
                {
                    panelBubbleBuy.gameObject.SetActive(true);
                    textPrice.text = cosmeticsBase.price.Format();

                    // PURCHASE COIN
                    buttonBuy.transform.localScale = Vector3.one * 0.5f;
                    buttonBuy.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                    canvasGroupButtonBuy.DOFade(1f, 0.25f);
                }
                else if (cosmeticsBase.unlockType == CosmeticsBase.UnlockedType.Mission)
                {
                    if (cosmeticsBase.isMission() == true)
                    {
                        panelBubbleMission.gameObject.SetActive(true);
                        Mission.Data missionData = MissionSet.Current.GetData(cosmeticsBase.id);
                        textMission.text = MissionSet.Current.ToString(cosmeticsBase.id);
                        textPercentage.text = missionData.value.Format() + "/" + missionData.target.Format();
                        sliderPercentage.value = 0;
                        sliderPercentage.DOValue(missionData.value / missionData.target, 0.25f, false);
                        icon.color = Color.black;
                    }
                }
                else if (cosmeticsBase.unlockType == CosmeticsBase.UnlockedType.Ad)
                {
                    if (cosmeticsBase.isMission() == true)
                    {
                        panelBubbleMission.gameObject.SetActive(true);
                        Mission.Data missionData = MissionSet.Current.GetData(cosmeticsBase.id);
                        textMission.text = MissionSet.Current.ToString(cosmeticsBase.id);
                        textPercentage.text = missionData.value.Format() + "/" + missionData.target.Format();
                        sliderPercentage.value = 0;
                        sliderPercentage.DOValue(missionData.value / missionData.target, 0.25f, false);
                        icon.color = Color.black;

                        // PURCHASE AD
                        buttonWatchAd.transform.localScale = Vector3.one * 0.5f;
                        buttonWatchAd.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
                        canvasGroupButtonWatchAd.DOFade(1f, 0.25f);
                    }
                }
            }
        }

        public void EquipCosmetic()
        {
            CosmeticsBase cosmeticsBase;
            string category = string.Empty;
            if (typeIndex == 0)
            {
                cosmeticsBase = selectedCosmeticData.selectedList[selectedCosmeticData.index];
                category = "user_equipped_cosmetic";
            }
            else if (typeIndex == 1)
            {
                cosmeticsBase = allCircles[circleIndex];
                category = "user_equipped_circle";
            }
            else if (typeIndex == 2)
            {
                cosmeticsBase = allFaces[faceIndex];
                category = "user_equipped_face";
            }
            else
            {
                // ERROR
                return;
            }

            if (cosmeticsBase.isUnlocked() == false)
            {
                // ERROR
                return;
            }

            Five.SecurePrefs.SetBool("user_new_equipped" + cosmeticsBase.id, false);
            Five.SecurePrefs.SetString(category, cosmeticsBase.id);

            Five.Singleton<AlbezaController>.Instance.SaveProgress();
            UpdateCosmetic(cosmeticsBase.id);
            UpdateIconNew(cosmeticsBase.isNewAndNotEquipped(), false);

            Five.Singleton<Tracker>.Instance.Log("player.changeCosmetic", new Dictionary<string, object>[]{
                Tracker.PayloadBasic(),
                AppController.PayloadCosmetic(cosmeticsBase.id, "shop"),
                AppController.PayloadChangeCosmetic()
            });
        }

        public void BuyCosmetic()
        {
            CosmeticsBase cosmeticsBase;
            string category = string.Empty;
            if (typeIndex == 0)
            {
                cosmeticsBase = selectedCosmeticData.selectedList[selectedCosmeticData.index];
                category = "user_cosmetic_";
            }
            else if (typeIndex == 1)
            {
                cosmeticsBase = allCircles[circleIndex];
                category = "user_circle_";
            }
            else if (typeIndex == 2)
            {
                cosmeticsBase = allFaces[faceIndex];
                category = "user_face_";
            }
            else
            {
                // ERROR
                return;
            }

            if (cosmeticsBase.isUnlocked() == true)
            {
                // ERROR
                return;
            }

            if (UserData.Coins >= cosmeticsBase.price)
            {
                Five.Singleton<Tracker>.Instance.Log("player.getCosmetic", new Dictionary<string, object>[]{
                    Tracker.PayloadBasic(),
                    AppController.PayloadCosmetic(cosmeticsBase.id, "shop"),
                });

                UserData.AddCoins(-cosmeticsBase.price);
                Five.SecurePrefs.SetBool(category + cosmeticsBase.id, true);
                Five.Singleton<AlbezaController>.Instance.SaveProgress();
                EquipCosmetic();
            }
            else
            {
                Five.Singleton<AppController>.Instance.OpenShop();
            }
        }

        public void WatchAd()
        {
            Debug.Log("!$! CosmeticsController WatchAd =================================");
            Five.Singleton<AppController>.Instance.IncrementWatchAdsMission();
            CosmeticsBase cosmeticsBase;
            if (typeIndex == 0)
            {
                cosmeticsBase = selectedCosmeticData.selectedList[selectedCosmeticData.index];
            }
            else if (typeIndex == 1)
            {
                cosmeticsBase = allCircles[circleIndex];
            }
            else if (typeIndex == 2)
            {
                cosmeticsBase = allFaces[faceIndex];
            }
            else
            {
                // ERROR
                return;
            }
            UpdateCosmetic(cosmeticsBase.id);
        }

        public void Back()
        {
            Five.Singleton<AlbezaController>.Instance.DisableInput();

            float time = animationSequence.Duration();
            animationSequence.SmoothRewind();

            for (int i = 0; i < allPlayerIdleComponent.Count; i++)
            {
                allPlayerIdleComponent[i].systemEnabled = false;
            }
            for (int i = 0; i < playerMeshes.Length; i++)
            {
                playerMeshes[i].transform
                    .DOScale(0f, 0.25f)
                    .SetDelay(0.05f)
                    .SetEase(Ease.InBack);
            }

            if (panelBubble.transform.localScale.x > 0)
            {
                panelBubble.transform.DOKill(false);
                panelBubble.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupBubble.DOFade(0f, 0.25f);
            }
            if (buttonSelect.transform.localScale.x > 0)
            {
                buttonSelect.transform.DOKill(false);
                buttonSelect.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonSelect.DOFade(0f, 0.25f);
            }
            if (buttonBuy.transform.localScale.x > 0)
            {
                buttonBuy.transform.DOKill(false);
                buttonBuy.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonBuy.DOFade(0f, 0.25f);
            }
            if (buttonEquip.transform.localScale.x > 0)
            {
                buttonEquip.transform.DOKill(false);
                buttonEquip.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonEquip.DOFade(0f, 0.25f);
            }
            if (buttonWatchAd.transform.localScale.x > 0)
            {
                buttonWatchAd.transform.DOKill(false);
                buttonWatchAd.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
                canvasGroupButtonWatchAd.DOFade(0f, 0.25f);
            }
            if (iconNew.transform.localScale.x > 0)
            {
                iconNew.transform.DOKill(false);
                iconNew.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
            }
            if (buttonCosmeticFree.transform.localScale.x > 0)
            {
                buttonCosmeticFree.transform.DOKill(false);
                buttonCosmeticFree.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
            }
            if (buttonPreviousCosmetic.transform.localScale.x > 0)
            {
                buttonCosmeticPremium.transform.DOKill(false);
                buttonCosmeticPremium.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
            }

            DOTween.To(() => time, x => time = x, 0f, time).OnComplete(() =>
            {
                Five.Singleton<AlbezaController>.Instance.EnableInput();
                Five.Singleton<AdditiveSceneManager>.Instance.Back();
                Five.SceneSingleton<MenuController>.Instance.ShowUserInterface();
            });
        }

        private void OnWatchFreeCoinFromShop()
        {
            CosmeticsBase cosmeticsBase;
            if (typeIndex == 0)
            {
                cosmeticsBase = selectedCosmeticData.selectedList[selectedCosmeticData.index];
            }
            else if (typeIndex == 1)
            {
                cosmeticsBase = allCircles[circleIndex];
            }
            else if (typeIndex == 2)
            {
                cosmeticsBase = allFaces[faceIndex];
            }
            else
            {
                // ERROR
                return;
            }
            UpdateCosmetic(cosmeticsBase.id);
        }

        private void Update()
        {
            if (Five.SceneSingleton<ShopController>.Instance != null)
            {
                if (addListenerToShopFreeCoin == false)
                {
                    addListenerToShopFreeCoin = true;
                    Five.SceneSingleton<ShopController>.Instance.OnWatchFreeCoin = OnWatchFreeCoinFromShop;
                }
            }
            else
            {
                addListenerToShopFreeCoin = false;
            }
        }
    }
}

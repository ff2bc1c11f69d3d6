/*
 * Builds a skin selection screen: on Start it creates one UI item per head skin and per body skin
 * under their panels and wires every item's click to ResetStates. ResetStates re-initialises each
 * head and body item with its own id, so any click refreshes both lists together. Update sets a
 * rotation flag while the left mouse button is held after a press that hits a collider on the
 * "RenderTexture" layer. On destroy it unloads unused assets, and Back hands navigation to the
 * additive scene manager.
 */
using System.Collections.Generic;
using System.Linq;
using Five;
using UnityEngine;

namespace Follower {
    public class SkinsController : SceneSingleton<SkinsController> {
        public RectTransform panelHead;
        public GameObject headPrefab;
        public RectTransform panelBody;
        public GameObject bodyPrefab;
        List<SkinsHeadItem> headItems;
        List<SkinsBodyItem> bodyItems;
        public GameObject playerMesh;

        bool isRotating;
        Vector3 startingMousePos;

        void Start() {
            Debug.Log("!$! SkinsController Start ===========================");

            // Each new item becomes the last child of its panel, so descending id order puts the
            // highest id first; ids 1, 2, 3 become children 3, 2, 1.
            SkinsHead[] heads = Skins.allHead.OrderByDescending(x => x.id).ToArray();
            SkinsBody[] bodies = Skins.allBody.OrderByDescending(x => x.id).ToArray();

            headItems = new List<SkinsHeadItem>();
            bodyItems = new List<SkinsBodyItem>();

            // Instantiate heads
            foreach (SkinsHead skin in heads) {
                SkinsHeadItem headItem = Instantiate(headPrefab, panelHead).GetComponent<SkinsHeadItem>();
                headItem.Init(skin.id);
                headItem.gameObject.SetActive(true);
                // A head click refreshes body items too, not only heads.
                headItem.onClick.AddListener(ResetStates);
                headItems.Add(headItem);
            }
            // Instantiate bodies
            foreach (SkinsBody skin in bodies) {
                SkinsBodyItem bodyItem = Instantiate(bodyPrefab, panelBody).GetComponent<SkinsBodyItem>();
                bodyItem.Init(skin.id);
                bodyItem.gameObject.SetActive(true);
                bodyItem.onClick.AddListener(ResetStates);
                bodyItems.Add(bodyItem);
            }
        }

        void Update() {
            if (Input.GetMouseButtonDown(0)) {
                // A zero direction makes the cast test only colliders overlapping the point
                // itself.
                RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, Vector2.zero, 10, LayerMask.GetMask("RenderTexture"));

                if (hit.collider != null) {
                    isRotating = true;
                    startingMousePos = hit.transform.position;
                }
            }

            if (Input.GetMouseButtonUp(0)) {
                if (isRotating == true) {
                    isRotating = false;
                }
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            // Runs after the base singleton teardown.
            Resources.UnloadUnusedAssets();
        }

        public void ResetStates() {
            for (int i = 0; i < headItems.Count; i++) {
                headItems[i].Init(headItems[i].id);
            }
            for (int i = 0; i < bodyItems.Count; i++) {
                bodyItems[i].Init(bodyItems[i].id);
            }
        }

        public void Back() {
            Singleton<AdditiveSceneManager>.Instance.Back();
        }

        // Enums ===================

        public enum State {
            Locked,
            Unlocked,
            Equipped
        }
    }
}

/*
 * Fills one row of a ranking list: the rank number, player name, score, colors and a win or dead
 * marker. The first call stores the value that Utility.SetToZeroScale returns for this row in
 * originalScaleGameObject. The initialized flag keeps later calls from repeating that step.
 */
using Five;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Follower
{
    public class RankResultUI : MonoBehaviour
    {
        public RectTransform itself;
        public Image background;
        public TextMeshProUGUI numberValue;
        public TextMeshProUGUI nameValue;
        public TextMeshProUGUI scoreValue;
        public RectTransform statusWin;
        public RectTransform statusDead;

        public Vector3 originalScaleGameObject;
        protected bool initialized = false;
        protected void Initialize()
        {
            // The guard means originalScaleGameObject keeps the value from the first call only.
            if (initialized)
            {
                return;
            }
            originalScaleGameObject = Utility.SetToZeroScale(itself);
            initialized = true;
        }

        public void Initialize(Transform parent, int rankNumber, int score, string playerName, bool isDead, Color colorBackground, Color colorText)
        {
            Initialize();
            // SetParent without a worldPositionStays argument keeps the row's world position,
            // rotation and scale.
            gameObject.transform.SetParent(parent);
            numberValue.text = rankNumber.Format();
            nameValue.text = playerName;
            scoreValue.text = score.Format();
            // Rank 1 always shows the win marker, even when isDead is true. For the other ranks,
            // the dead marker follows isDead.
            if (rankNumber == 1)
            {
                statusWin.gameObject.SetActive(true);
                statusDead.gameObject.SetActive(false);
                
            }
            else if (isDead)
            {
                statusWin.gameObject.SetActive(false);
                statusDead.gameObject.SetActive(true);
            }
            else
            {
                statusWin.gameObject.SetActive(false);
                statusDead.gameObject.SetActive(false);
            }
            background.color = colorBackground;
            numberValue.color = colorText;
            nameValue.color = colorText;
            scoreValue.color = colorText;
        }
    }
}

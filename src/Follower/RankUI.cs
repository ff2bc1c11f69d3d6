using Five;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Follower
{
    /// <summary>
    /// One row of the live ranking during a match: position, name and follower count. Show and
    /// Hide scale the row between its own scale and zero.
    /// </summary>
    public class RankUI : MonoBehaviour
    {
        public TextMeshProUGUI textPosition;
        public TextMeshProUGUI textName;
        public TextMeshProUGUI textFollowers;
        /// <summary>
        /// Marks the human's row.
        /// </summary>
        public GameObject highlight;

        public float animationDuration = 0.25f;

        Vector3 originalScale;
        bool initialized;

        public bool IsShowing { get; set; }

        /// <summary>
        /// Records the row's own scale as the one Show returns to. Show and Hide call it when it
        /// has not run yet.
        /// </summary>
        public void Initialize()
        {
            originalScale = transform.localScale;
            initialized = true;
        }

        public void Set(int position, int followers, string playerName, bool isBot, Color color)
        {
            textPosition.text = position.Format();
            textName.text = playerName;
            textFollowers.text = followers.Format();

            textPosition.color = color;
            textName.color = color;
            textFollowers.color = color;

            highlight.SetActive(!isBot);
        }

        public void Show()
        {
            if (!initialized)
            {
                Initialize();
            }

            IsShowing = true;
            transform.DOKill();
            transform.DOScale(originalScale, animationDuration).SetEase(Ease.OutBack);
        }

        public void Hide(bool instant = false)
        {
            if (!initialized)
            {
                Initialize();
            }

            IsShowing = false;
            transform.DOKill();

            if (instant)
            {
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.DOScale(Vector3.zero, animationDuration).SetEase(Ease.InBack);
            }
        }
    }
}

/*
 * Badges for shop bundles. BadgePromoLimitedUI looks up a time-limited bundle by id in Start and
 * hides itself if the bundle was bought or the promo window is not open. Otherwise it wires its
 * button to open the promo popup scene, and Update rewrites the remaining time every frame.
 * BadgePromoUI only looks up a regular bundle and keeps it.
 */
using Five;
using System.Text;
using TMPro;
using UnityEngine;

namespace Follower
{
    public class BadgePromoLimitedUI : BadgeUI
    {
        public string id;
        private ShopBundleLimited bundle;
        public string promoSceneName;
        public TextMeshProUGUI textTimer;

        protected override void Start()
        {
            base.Start();

            this.bundle = Shop.GetBundleLimited(id);

            // With no bundle for this id, the badge stays visible with no click handler, and
            // Update does nothing beyond shaking.
            if (bundle == null)
                return;

            if (Singleton<AppController>.Instance.IsBundleBought(bundle.id))
            {
                Disable();
            }
            else if (bundle.IsLimitedPromoStarted() && !bundle.IsLimitedPromoExpired())
            {
                if (textTimer != null)
                {
                    textTimer.text = string.Empty;
                }

                button.onClick.AddListener(() =>
                {
                    SceneSingleton<MenuController>.Instance.ShowPromoPopup(promoSceneName);
                });
            }
            else
            {
                Disable();
            }

            // Starts the first shake after a random delay instead of on the first frame.
            shakeTimer = Random.Range(minShakeStart, maxShakeStart);
        }

        protected override void Update()
        {
            base.Update();

            if (bundle == null)
                return;

            System.TimeSpan timeLeft = bundle.GetLimitedDuration();

            StringBuilder sb = new StringBuilder();

            // Whole seconds left, clamped at 0 so an expired promo reads 00:00:00.
            long totalLeft = System.Convert.ToInt64(Mathf.Max(0f, (float)(timeLeft.Ticks / System.TimeSpan.TicksPerSecond)));

            // Example: 93784 seconds gives day 1 and shows 1 Day(s); 3725 seconds gives day 0,
            // hour 1, minute 2 and second 5, and shows 01:02:05.
            long day = totalLeft / (24 * 60 * 60);
            long hour = (totalLeft / (60 * 60)) % 24;
            long minute = (totalLeft % (60 * 60)) / 60;
            long second = totalLeft % 60;

            // A day or more shows only the day count; below that, each time field is padded to two
            // digits.
            if (day > 0)
            {
                sb.Append(day);
                sb.Append(" Day(s)");
            }
            else
            {
                if (hour < 10)
                {
                    sb.Append("0");
                }
                sb.Append(hour);
                sb.Append(":");
                if (minute < 10)
                {
                    sb.Append("0");
                }
                sb.Append(minute);
                sb.Append(":");
                if (second < 10)
                {
                    sb.Append("0");
                }
                sb.Append(second);
            }

            if (textTimer != null)
            {
                textTimer.text = sb.ToString();
            }
        }

        protected override void Enable()
        {
            gameObject.SetActive(true);
        }

        protected override void Disable()
        {
            gameObject.SetActive(false);
        }
    }

    public class BadgePromoUI : BadgeUI
    {
        public string id;
        private ShopBundle bundle;

        protected override void Start()
        {
            base.Start();

            this.bundle = Shop.GetBundle(id);
        }

        protected override void Enable()
        {
            gameObject.SetActive(true);
        }

        protected override void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}

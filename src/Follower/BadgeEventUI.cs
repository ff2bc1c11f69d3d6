/*
 * Event badge whose visibility is decided once in Start, from EventController.IsEventActive for
 * its id. Clicking it asks the MenuController to show that event's reward.
 */
using UnityEngine;

namespace Follower
{
    public class BadgeEventUI : BadgeUI
    {
        public string id;

        protected override void Start()
        {
            base.Start();

            gameObject.SetActive(EventController.IsEventActive(id));

            button.onClick.AddListener(() =>
            {
                Five.SceneSingleton<MenuController>.Instance.ShowEventReward(id);
            });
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

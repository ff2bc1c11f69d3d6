/*
 * Shows a holiday-event badge while the HolidayEventController singleton reports the event as
 * active, and hides it otherwise. Update repeats this check every frame. It also copies the
 * controller's reset countdown string into the timer text, and shows the notification icon only
 * when the mission status is Claimable. Clicking the badge loads the DailyChallenge scene
 * additively, on top of the current one.
 */
using Five;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BadgeEventLimitedUI : BadgeUI
{
    public RectTransform content;
    public TextMeshProUGUI textTimer;
    public GameObject notificationIcon;
    protected LayoutElement layoutElement;

    protected override void Start()
    {
        base.Start();

        if (layoutElement == null)
        {
            layoutElement = GetComponent<LayoutElement>();
        }

        button.onClick.AddListener(() =>
        {
            ShowDailyChallenge();
        });
    }

    protected override void Update()
    {
        base.Update();

        if (Singleton<HolidayEventController>.Instance.IsActive)
        {
            Enable();

            textTimer.text = Singleton<HolidayEventController>.Instance.NextResetDurationString;

            if (Singleton<HolidayEventController>.Instance.MissionStatus == Follower.MissionStatus.Claimable)
            {
                notificationIcon.SetActive(true);
            }
            else
            {
                notificationIcon.SetActive(false);
            }
        }
        else
        {
            Disable();
        }
    }

    private void ShowDailyChallenge()
    {
        SceneManager.LoadScene("DailyChallenge", LoadSceneMode.Additive);
    }

    protected override void Enable()
    {
        layoutElement.ignoreLayout = false;
        content.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the content child is hidden and the badge is taken out of layout; this GameObject stays
    /// active. That keeps Update running, so it can show the badge again once the event becomes
    /// active.
    /// </summary>
    protected override void Disable()
    {
        layoutElement.ignoreLayout = true;
        content.gameObject.SetActive(false);
    }
}

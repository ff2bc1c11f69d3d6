/*
 * Runs a consent screen that is loaded as a scene named "GDPR". The Show methods make exactly one
 * of four panels visible, and two toggles hold the analytics and ads choices. Start loads the
 * toggles from the stored consent, and ShowIntro turns both back on. Accepting both, or confirming
 * whatever the toggles currently show, hands the pair to the Albeza controller and then calls
 * Back, which asks the menu to refresh and unloads the scene. AcceptNewSettings sends the user to
 * the sad panel instead when either toggle is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Follower
{
    public class GDPRController : Five.SceneSingleton<GDPRController>
    {
        public RectTransform panelIntro;
        public RectTransform panelSettingsIntro;
        public RectTransform panelSettings;
        public RectTransform panelSad;
        public ToggleSetting toggleAnalytics;
        public ToggleSetting toggleAds;

        private void Start()
        {
            this.toggleAnalytics.SetState(Five.Singleton<Albeza.AlbezaController>.Instance.AnalyticsConsent, false);
            this.toggleAds.SetState(Five.Singleton<Albeza.AlbezaController>.Instance.AdsConsent, false);
        }

        public void Back()
        {
            // When no MenuController instance exists, the menu refresh is skipped, but the scene
            // is still unloaded.
            if (MenuController.Instance != null)
            {
                MenuController.Instance.UpdateGDPRUIWait();
            }

            // The scene is unloaded by name, so this works only if it was loaded under the name
            // "GDPR".
            SceneManager.UnloadSceneAsync("GDPR");
        }

        public void HideAll()
        {
            this.panelIntro.gameObject.SetActive(false);
            this.panelSettingsIntro.gameObject.SetActive(false);
            this.panelSettings.gameObject.SetActive(false);
            this.panelSad.gameObject.SetActive(false);
        }

        public void ShowIntro()
        {
            // Every Show method hides all panels first, so the panels never stack and exactly one
            // stays visible.
            HideAll();
            this.panelIntro.gameObject.SetActive(true);

            // The panel briefly swells by 0.15 of its scale over 0.2 s and then springs back.
            this.panelIntro.transform.DOPunchScale(Vector3.one * 0.15f, 0.2f).SetEase(Ease.OutBack);

            // Opening the intro discards the stored consent that Start loaded and shows both
            // options on.
            this.toggleAnalytics.SetState(true, false);
            this.toggleAds.SetState(true, false);
        }

        public void ShowSettingsIntro()
        {
            HideAll();
            this.panelSettingsIntro.gameObject.SetActive(true);

            this.panelSettingsIntro.transform.DOPunchScale(Vector3.one * 0.15f, 0.2f).SetEase(Ease.OutBack);
        }

        public void ShowSettings()
        {
            HideAll();
            this.panelSettings.gameObject.SetActive(true);

            this.panelSettings.transform.DOPunchScale(Vector3.one * 0.15f, 0.2f).SetEase(Ease.OutBack);
        }

        public void ShowSad()
        {
            HideAll();
            this.panelSad.gameObject.SetActive(true);

            this.panelSad.transform.DOPunchScale(Vector3.one * 0.15f, 0.2f).SetEase(Ease.OutBack);
        }

        public void AcceptAll()
        {
            Albeza.AlbezaController.Instance.ConfirmGDPRConsent(true, true);
            this.Back();
        }

        public void AcceptNewSettings()
        {
            // Only the case where both toggles are on counts as accepting all. If either is off,
            // nothing is recorded here and the sad panel is shown.
            if (this.toggleAnalytics.IsOn && this.toggleAds.IsOn)
            {
                this.AcceptAll();
            }

            else
            {
                this.ShowSad();
            }
        }

        public void Understand()
        {
            // Records exactly what the toggles show, which may be a partial consent.
            Albeza.AlbezaController.Instance.ConfirmGDPRConsent(this.toggleAnalytics.IsOn, this.toggleAds.IsOn);
            this.Back();
        }
    }
}

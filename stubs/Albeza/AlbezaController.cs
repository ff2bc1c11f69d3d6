// Stand-in for the publisher SDK Albeza's AlbezaController: saving, input switch, GDPR consent, mute
// switches, ads and haptics. There is no ad service or haptic device here: ads report watched and
// these calls are logged.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Albeza
{
    public class AlbezaController : Five.Singleton<AlbezaController>
    {
        private const string MutedKey = "albeza_muted";
        private const string SFXMutedKey = "albeza_sfx_muted";
        private const string AnalyticsConsentKey = "albeza_gdpr_analytics";
        private const string AdsConsentKey = "albeza_gdpr_ads";
        private const string ConsentConfirmedKey = "albeza_gdpr_confirmed";

        /// <summary>
        /// Kept for when there is no event system to switch.
        /// </summary>
        private bool inputEnabled = true;

        /// <summary>
        /// True while a controller exists.
        /// </summary>
        public static bool IsReady
        {
            get { return Instance != null; }
        }

        /// <summary>
        /// Writes the saved values (PlayerPrefs) to disk.
        /// </summary>
        public void SaveProgress()
        {
            PlayerPrefs.Save();
        }

        #region Input
        public bool IsInputEnabled
        {
            get { return EventSystem.current != null ? EventSystem.current.enabled : inputEnabled; }
        }

        public void DisableInput()
        {
            SetInput(false);
        }

        public void EnableInput()
        {
            SetInput(true);
        }

        private void SetInput(bool enabled)
        {
            inputEnabled = enabled;
            if (EventSystem.current != null)
            {
                EventSystem.current.enabled = enabled;
            }
        }
        #endregion

        #region GDPR
        public bool IsGDPRApplicable
        {
            get { return true; }
        }

        public bool IsGDPRConsentConfirmed
        {
            get { return PlayerPrefs.GetInt(ConsentConfirmedKey, 0) == 1; }
        }

        public bool AnalyticsConsent
        {
            get { return PlayerPrefs.GetInt(AnalyticsConsentKey, 0) == 1; }
        }

        public bool AdsConsent
        {
            get { return PlayerPrefs.GetInt(AdsConsentKey, 0) == 1; }
        }

        public void ConfirmGDPRConsent(bool analytics, bool ads)
        {
            PlayerPrefs.SetInt(AnalyticsConsentKey, analytics ? 1 : 0);
            PlayerPrefs.SetInt(AdsConsentKey, ads ? 1 : 0);
            PlayerPrefs.SetInt(ConsentConfirmedKey, 1);
            PlayerPrefs.Save();
            Debug.Log("Albeza: GDPR consent confirmed (analytics " + analytics + ", ads " + ads + ")");
        }
        #endregion

        #region Sound
        public bool IsMuted
        {
            get { return PlayerPrefs.GetInt(MutedKey, 0) == 1; }
        }

        public bool IsSFXMuted
        {
            get { return PlayerPrefs.GetInt(SFXMutedKey, 0) == 1; }
        }

        public void ToggleMuteMusic()
        {
            PlayerPrefs.SetInt(MutedKey, IsMuted ? 0 : 1);
            PlayerPrefs.Save();
        }

        public void ToggleMuteSFX()
        {
            PlayerPrefs.SetInt(SFXMutedKey, IsSFXMuted ? 0 : 1);
            PlayerPrefs.Save();
        }
        #endregion

        #region Ads
        /// <summary>
        /// Remove-ads is a purchase, and purchases are not made here.
        /// </summary>
        public bool HasRemoveAds
        {
            get { return false; }
        }

        /// <summary>
        /// No store price is known.
        /// </summary>
        public string RemoveAdsPrice
        {
            get { return string.Empty; }
        }

        public bool IsAllowedToPreloadAds
        {
            get { return !IsGDPRApplicable || IsGDPRConsentConfirmed; }
        }

        public bool IsRewardedAdAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// No ad service: the ad counts as watched and onDone gets true at once.
        /// </summary>
        public void ShowRewardedAd(Action<bool> onDone, string placement)
        {
            Debug.Log("Albeza: rewarded ad (" + placement + ") - no ad service, reported watched");
            if (onDone != null)
            {
                onDone(true);
            }
        }

        /// <summary>
        /// No ad service: the ad counts as watched and onDone gets true at once.
        /// </summary>
        public void ShowInterstitialAd(Action<bool> onDone)
        {
            Debug.Log("Albeza: interstitial ad - no ad service, reported watched");
            if (onDone != null)
            {
                onDone(true);
            }
        }
        #endregion

        public void TriggerTaptic(float strength)
        {
            Debug.Log("Albeza: taptic " + strength.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}

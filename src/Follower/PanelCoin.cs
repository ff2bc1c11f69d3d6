/*
 * Displays the coin balance, rewriting its text only when the balance minus any pending
 * valueToBeAdded changes, and opens the shop when clicked. Enabled panels register in a static
 * list, so Instance returns the one enabled most recently.
 */
using System.Collections.Generic;
using Five;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class PanelCoin : PanelCurrency
    {
        public Button button;
        public TextMeshProUGUI valueText;

        /// <summary>
        /// Kept in enable order. OnDisable removes entries, so Instance falls back to an earlier
        /// panel that is still enabled.
        /// </summary>
        private static List<PanelCoin> activePanelCoins = new List<PanelCoin>();
        public static PanelCoin Instance
        {
            get
            {
                if (activePanelCoins.Count == 0)
                {
                    return null;
                }
                return activePanelCoins[activePanelCoins.Count - 1];
            }
        }

		protected override long GetCurrentValue()
		{
            return UserData.Coins;
		}

		private void OnEnable()
        {
            activePanelCoins.Add(this);
            // A listener is added only when no button was assigned in the Inspector and one is
            // found on this object. An assigned button gets no listener here.
            if (button == null)
            {
                button = GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.AddListener( () =>
                    {
                        Singleton<AppController>.Instance.OpenShop();
                        
                    } );
                }
            }
        }

        private void OnDisable()
        {
            activePanelCoins.Remove(this);
        }

        private void Start()
        {
            image = GetComponentInChildren<Image>();
            // Calling Update here fills the text before the first frame.
            Update();
        }

        private void Update()
        {
            // Subtracting valueToBeAdded holds back coins that are still pending display. For
            // example, with 500 coins and 100 pending, the text reads 400. Because lastValue
            // starts at -1, the first call always writes.
            long currentValue = GetCurrentValue() - valueToBeAdded;
            if ( lastValue != currentValue )
            {
                lastValue = currentValue;
                valueText.text = lastValue.ToString();
            }
        }

        public void OnClick()
        {
            Singleton<AppController>.Instance.OpenShop();
        }
    }
}

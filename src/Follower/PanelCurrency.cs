/*
 * Base for currency panels, holding the pending amount, the last shown value and the icon that
 * subclasses refresh from.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class PanelCurrency : MonoBehaviour
    {
        [HideInInspector]
        public long valueToBeAdded = 0;

        [HideInInspector]
        public Image image;

        [HideInInspector]
        public long lastValue = -1;

        protected virtual long GetCurrentValue()
        {
            return 0;
        }
    }
}

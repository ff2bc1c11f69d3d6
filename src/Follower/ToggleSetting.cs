/*
 * On/off settings switch that shows one of two knob images and reports changes through
 * onToggleChanged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Follower
{
    public class ToggleSetting : MonoBehaviour
    {
        public class OnToggleChangedEvent : UnityEvent<bool> { }

        public bool IsOn
        {
            get { return isOn; }
        }

        private bool isOn;
        public Image knobOn;
        public Image knobOff;
        public OnToggleChangedEvent onToggleChanged = new OnToggleChangedEvent();

        /// <summary>
        /// Passing invokeEvent as false sets the state without notifying listeners; OnClick flips
        /// the state and always notifies.
        /// </summary>
        public void SetState(bool isOn, bool invokeEvent)
        {
            this.isOn = isOn;

            knobOn.gameObject.SetActive(isOn);
            // knobOff takes the opposite of knobOn's active state, so exactly one knob shows.
            knobOff.gameObject.SetActive(!knobOn.gameObject.activeSelf);

            if (invokeEvent)
            {
                onToggleChanged.Invoke(isOn);
            }
        }

        public void OnClick()
        {
            SetState(!isOn, true);
        }
    }
}

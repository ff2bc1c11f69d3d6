/*
 * Serializable base for UI panels. Show runs Initialize and returns 0, Hide returns 0, and
 * Initialize logs a warning when the initialized flag is already set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Follower
{
    [Serializable]
    public class BaseUserInterface
    {
        protected bool initialized;
        public float animationDuration = 0.25f;

        protected virtual void Initialize()
        {
            if (initialized)
                Debug.LogWarning("This panel has been initialized");
        }

        public virtual float Show()
        {
            Initialize();

            return 0f;
        }

        public virtual float Hide()
        {
            return 0f;
        }
    }

    [Serializable]
    public class BaseUserInterfacePanel : BaseUserInterface
    {
        /// <summary>
        /// The panel variant adds a background Image and a field for its original color.
        /// </summary>
        public Image background;
        protected Color originalColorBackground;

        protected override void Initialize()
        {
            base.Initialize();
        }
    }
}

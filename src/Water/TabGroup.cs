/*
 * Tab bar in which each button shows its own page, hides the others and recolors the tabs. Start
 * opens activeTab and then wires each button to OpenTab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Water
{
    public sealed class TabGroup : MonoBehaviour
    {
        [System.Serializable]
        public struct TabbedPage
        {
            public Button tab;
            public RectTransform page;
        }

        [System.Serializable]
        public class OnTabChangedEvent : UnityEvent<int> { }

        public Color activeColor;
        public Color inactiveColor;
        public TabbedPage[] pages;
        public int activeTab;
        public OnTabChangedEvent onTabChanged;

        void Start()
        {
            OpenTab(activeTab);

            for (int i = 0; i < pages.Length; i++)
            {
                // Copying i gives each listener its own index; capturing i directly would make
                // every tab open index pages.Length.
                int index = i;
                pages[i].tab.onClick.AddListener(() => OpenTab(index));
            }
        }

        /// <summary>
        /// An index outside 0 to pages.Length-1 hides every page but is still stored and sent to
        /// onTabChanged. onTabChanged also fires for the tab opened in Start.
        /// </summary>
        public void OpenTab(int index)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                if (i == index)
                {
                    pages[i].tab.image.color = activeColor;
                    pages[i].page.gameObject.SetActive(true);
                }
                else
                {
                    pages[i].tab.image.color = inactiveColor;
                    pages[i].page.gameObject.SetActive(false);
                }
            }

            activeTab = index;
            onTabChanged.Invoke(activeTab);
        }
    }
}

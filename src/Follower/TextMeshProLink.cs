/*
 * Opens a URL when a link in this TextMeshPro text is clicked, using the clicked link's ID as the
 * address.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

namespace Follower
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TextMeshProLink : MonoBehaviour, IPointerClickHandler
    {
        private TextMeshProUGUI text;

        private void Awake()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The null camera suits a screen-space overlay canvas; a result of -1 means the
            // pointer hit no link.
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, Input.mousePosition, null);

            if (linkIndex != -1)
            {
                TMP_LinkInfo linkInfo = text.textInfo.linkInfo[linkIndex];

                Application.OpenURL(linkInfo.GetLinkID());
            }
        }
    }
}

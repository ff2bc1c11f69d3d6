/*
 * List cell for one body skin. Init fills the price and icon from the Skins catalog and picks a
 * panel by state, with Equipped taking precedence over Unlocked, and Unlocked over Locked. OnClick
 * equips an owned skin, or buys and equips a locked one, then raises onClick.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Follower
{
    public class SkinsBodyItem : MonoBehaviour
    {
        public string id;
        public TextMeshProUGUI textPrice;
        public Image iconItem;
        public GameObject panelUnlocked;
        public GameObject panelLocked;
        public GameObject panelEquipped;
        public UnityEvent onClick;

        public void Init(string id)
        {
            this.id = id;

            SkinsBody sb = Skins.GetBody(id);

            textPrice.text = sb.price.ToString();
            iconItem.sprite = sb.LoadBodySprite();

            SkinsController.State state = SkinsController.State.Locked;

            if (Skins.IsBodyEquipped(sb.id))
                state = SkinsController.State.Equipped;
            else if (Skins.IsBodyUnlocked(sb.id))
                state = SkinsController.State.Unlocked;

            ChangeState(state);
        }

        /// <summary>
        /// Exactly one of the three panels ends up active.
        /// </summary>
        public void ChangeState(SkinsController.State state)
        {
            panelUnlocked.SetActive(state == SkinsController.State.Unlocked);
            panelLocked.SetActive(state == SkinsController.State.Locked);
            panelEquipped.SetActive(state == SkinsController.State.Equipped);
        }

        public void OnClick()
        {
            SkinsBody sb = Skins.GetBody(id);

            if (Skins.IsBodyUnlocked(id) && !Skins.IsBodyEquipped(id))
            {
                Skins.EquipBody(id);
            }
            else if (!Skins.IsBodyUnlocked(id))
            {
                // Example: a price of 50 with 40 coins does nothing; with 60 coins, 50 are spent,
                // leaving 10, and the skin is unlocked and equipped.
                if (UserData.Coins >= sb.price)
                {
                    UserData.AddCoins(-sb.price);
                    Skins.UnlockBody(id);
                    Skins.EquipBody(id);
                }
            }

            // Raised in every case, including an already equipped skin or too few coins; this
            // method does not update the panels itself.
            onClick.Invoke();
        }
    }
}

/*
 * List cell for one head skin, mirroring the body cell. Init fills the price, icon and state
 * panel, with Equipped taking precedence over Unlocked, and Unlocked over Locked. OnClick equips
 * an owned head, or buys and equips a locked one, before raising onClick.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Follower
{
    public class SkinsHeadItem : MonoBehaviour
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

            SkinsHead sh = Skins.GetHead(id);

            textPrice.text = sh.price.ToString();
            iconItem.sprite = sh.LoadHeadSprite();

            SkinsController.State state = SkinsController.State.Locked;

            if (Skins.IsHeadEquipped(sh.id))
                state = SkinsController.State.Equipped;
            else if (Skins.IsHeadUnlocked(sh.id))
                state = SkinsController.State.Unlocked;

            ChangeState(state);
        }

        public void ChangeState(SkinsController.State state)
        {
            panelUnlocked.SetActive(state == SkinsController.State.Unlocked);
            panelLocked.SetActive(state == SkinsController.State.Locked);
            panelEquipped.SetActive(state == SkinsController.State.Equipped);
        }

        public void OnClick()
        {
            SkinsHead sh = Skins.GetHead(id);

            // Clicking an already equipped head skips both branches.
            if (Skins.IsHeadUnlocked(id) && !Skins.IsHeadEquipped(id))
            {
                Skins.EquipHead(id);
            }
            else if (!Skins.IsHeadUnlocked(id))
            {
                // Coins equal to the price are enough: a price of 30 with 30 coins spends all 30
                // and unlocks and equips the head.
                if (UserData.Coins >= sh.price)
                {
                    UserData.AddCoins(-sh.price);
                    Skins.UnlockHead(id);
                    Skins.EquipHead(id);
                }
            }

            // Raised whether or not anything changed; this method leaves the panels as they were.
            onClick.Invoke();
        }
    }
}

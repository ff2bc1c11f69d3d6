/*
 * Builds the result list by instantiating one RankResultUI per player under container, in list
 * order. Each player's rank is therefore its index plus one, and the caller's ordering decides
 * placement. Bots get the other background, with their radiusColor text while alive or gray when
 * not, and the non-bot player always gets the player colors. A player counts as dead when its
 * GameObject is inactive in the hierarchy. The created rows are exposed through
 * RankResultUserInterfaces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Follower
{
    public class RankResultUIController : MonoBehaviour
    {
        public RectTransform itself;
        public RectTransform container;
        public GameObject rankResultUIPrefab;
        public Color colorBackgroundPlayer = Color.blue;
        public Color colorBackgroundOther = Color.black;
        public Color colorTextPlayer = Color.white;
        public Color colorTextOtherDead = Color.gray;
        private RankResultUI[] rankResultUIs;
        public RankResultUI[] RankResultUserInterfaces => rankResultUIs;

        public void Initialize(List<Player> allPlayers)
        {
            // Each call allocates a new array and new rows. Rows from an earlier call are not
            // destroyed here and stay in the container.
            rankResultUIs = new RankResultUI[allPlayers.Count];
            for (int i = 0; i < allPlayers.Count; i++)
            {
                Player player = allPlayers[i];
                Color colorBackground = colorBackgroundOther;
                Color colorText = colorTextOtherDead;
                int rank = i + 1;
                // The score shown is the player's FollowersCount at the moment of this call.
                int score = player.FollowersCount;
                string playerName = player.PlayerName;
                bool isDead = false;
                if (player.IsBot)
                {
                    colorBackground = colorBackgroundOther;
                    if (player.gameObject.activeInHierarchy)
                    {
                        isDead = false;
                        colorText = player.radiusColor;
                    }
                    else
                    {
                        isDead = true;
                        colorText = colorTextOtherDead;
                    }
                }
                else
                {
                    colorBackground = colorBackgroundPlayer;
                    colorText = colorTextPlayer;
                    if (player.gameObject.activeInHierarchy)
                    {
                        isDead = false;
                    }
                    else
                    {
                        isDead = true;
                    }
                }
                // The row is instantiated without a parent; RankResultUI.Initialize attaches it to
                // container.
                GameObject rankResultUIGameObject = Instantiate(rankResultUIPrefab);
                RankResultUI rankResultUI = rankResultUIGameObject.GetComponent<RankResultUI>();                
                rankResultUI.Initialize(container, rank, score, playerName, isDead, colorBackground, colorText);
                rankResultUIs[i] = rankResultUI;
            }
        }
    }
}

/*
 * Shows the player's level, rank sprite and rank name, and progress toward the next level, under
 * two schemes chosen by UserData.usingNewLevelUpData. One scheme uses per-level requirements from
 * UserData, the other a fixed Global.ExpRequirement per level. Update polls UserData.Experience
 * each frame and redraws through UpdateUI only when that value minus valueToBeAdded changes. Show
 * animates a gain: on a level change it fills the slider, updates the rank and level text, then
 * tweens up from zero to the remainder. Enabled panels register in a static list, so Instance
 * returns the latest one.
 */
using System.Collections.Generic;
using Five;
using DG.Tweening;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class PanelExperience : PanelCurrency
    {
        private static List<PanelExperience> activePanelExperiences = new List<PanelExperience>();

        /// <summary>
        /// This field hides the inherited transform member with a RectTransform, and OnEnable fills
        /// it from the object when it is left unassigned.
        /// </summary>
        public RectTransform transform;
        public TextMeshProUGUI levelValue;
        public TextMeshProUGUI textExperience;
        public TextMeshProUGUI textRankName;
        public TextMeshProUGUI textRankNameShadow;
        public Image rank;
        public Slider sliderProgress;
        public Sprite[] rankSprites;

        private void OnEnable()
        {
            activePanelExperiences.Add(this);
            if (transform == null)
            {
                transform = GetComponent<RectTransform>();
            }
        }

        private void OnDisable()
        {
            activePanelExperiences.Remove(this);
        }

        public static PanelExperience Instance
        {
            get
            {
                if (activePanelExperiences.Count == 0)
                {
                    return null;
                }
                return activePanelExperiences[activePanelExperiences.Count - 1];
            }
        }

        #region OVERRIDES
        protected override long GetCurrentValue()
        {
            return UserData.Experience;
        }
        #endregion

        public void Initialize( long experiencePlayer )
        {
            UpdateUI(experiencePlayer);
        }

        public void Initialize(int playerLevel, int playerProgress, int nextLevelRequirement)
        {
            levelValue.text = playerLevel.Format();
            // Progress is a fraction of the requirement; for example, 50 of 200 gives a slider
            // value of 0.25.
            sliderProgress.value = (float)playerProgress / (float)nextLevelRequirement;
        }

        public void Show( long experiencePlayer, int experienceGain )
        {
            // Show uses the fixed-requirement rule whatever usingNewLevelUpData says. Take a
            // requirement of 200, with experiencePlayer 350 and a gain of 100. That gives level 1
            // before and level 2 after, current 150, and 250 after the gain. The slider starts at
            // 0.75, fills to 1, then runs to 50/200 = 0.25. A gain that spans several levels still
            // shows one fill and lands on the remainder.
            int levelBeforeGain = (int)experiencePlayer / Global.ExpRequirement;
            int levelAfterGain = (int)(experiencePlayer + experienceGain) / Global.ExpRequirement;
            long currentExperience = experiencePlayer % Global.ExpRequirement;
            int experienceAfterGain = (int)(currentExperience) + experienceGain;
            UpdateUI(experiencePlayer);
            sliderProgress.value = currentExperience / (float)Global.ExpRequirement;
            if ( levelBeforeGain == levelAfterGain )
            {
                sliderProgress.DOValue(((float)experienceAfterGain / Global.ExpRequirement), 1);
            }
            else
            {
                sliderProgress.DOValue(1, 0.5f).OnComplete(()=>
                {
                    UpdateRank( levelAfterGain );
                    levelValue.text = (levelAfterGain + 1).Format();
                    // Clears any tween still on the slider before the reset, so only the remainder
                    // tween drives it.
                    sliderProgress.DOKill();
                    sliderProgress.value = 0;
                    sliderProgress.DOValue( (float)(experienceAfterGain % Global.ExpRequirement) / Global.ExpRequirement, 0.5f );
                });
            }
        }

        public void UpdateUI( long experiencePlayer )
        {
            // In the new scheme, experiencePlayer is experience within the current level and is
            // measured against UserData.ExperienceRequired. In the old scheme it is a lifetime
            // total, split into a level by division and into progress by remainder.
            if (UserData.usingNewLevelUpData)
            {
				int playerLevel = UserData.Level;
                long levelRequirement = UserData.ExperienceRequired;
                UpdateRank(playerLevel);
				levelValue.text = (playerLevel + 1).Format();
				sliderProgress.value = (float)experiencePlayer / (float)levelRequirement;
				textExperience.text = experiencePlayer + "/" + levelRequirement;
            }
            else
            {
				int playerLevel = (int)(experiencePlayer / Global.ExpRequirement);
				UpdateRank(playerLevel);
				levelValue.text = (playerLevel + 1).Format();
				// For example, 450 with a requirement of 200 shows level 3, a slider of 0.25 and
				// the text 50/200.
				sliderProgress.value = (experiencePlayer % Global.ExpRequirement) / (float)Global.ExpRequirement;
				textExperience.text = (experiencePlayer % Global.ExpRequirement) + "/" + Global.ExpRequirement;

            }
        }

        public void UpdateRank( int level )
        {
            // Levels beyond the array reuse the last sprite, so rankSprites needs at least one
            // entry.
            Sprite rankSprite = rankSprites[0];
            if ( level > rankSprites.Length - 1 )
            {
                rankSprite = rankSprites[rankSprites.Length - 1];
            }
            else
            {
                rankSprite = rankSprites[level];
            }
            rank.sprite = rankSprite;
			textRankName.text = Singleton<AppController>.Instance.GetRankName(level);
            textRankNameShadow.text = Singleton<AppController>.Instance.GetRankName(level);
        }

        public void Update()
        {
			long currentValue = GetCurrentValue() - valueToBeAdded;
			// lastValue starts at -1, so the first Update always draws.
			if (lastValue != currentValue)
			{
				lastValue = currentValue;
				UpdateUI(lastValue);
			}
        }
    }
}

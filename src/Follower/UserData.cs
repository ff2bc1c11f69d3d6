/*
 * Gives static access to the player's coins, experience and level stored in Five.SecurePrefs,
 * under two leveling schemes. When usingNewLevelUpData is set, user_exp holds experience within
 * the current level and user_level is stored on its own. In that scheme, per-level requirements
 * come from a comma-separated remote string. Otherwise user_exp is a lifetime total and the level
 * is that total divided by Global.ExpRequirement. Every write is followed by
 * AlbezaController.SaveProgress.
 */
using UnityEngine;

namespace Follower
{
    public static class UserData
    {
        public static long[] experienceRequiredData;
        public static bool initialized = false;
        public static bool usingNewLevelUpData = false;

        public static void Initialize()
        {
            Debug.Log("!$! UserData Initialize ===============================");
            var text = Five.RemoteVars.Get<string>("player_experience", "level_up_data");
            Debug.Log("!$! UserData Initialize text====="+text);
            // Entries that fail to parse become 0, since TryParse sets the out value to zero on
            // failure.
            var split = text.Split(',');
            experienceRequiredData = new long[split.Length];
            for(int i = 0; i < split.Length; i++)
            {
                long result;
                long.TryParse(split[i], out result);
                experienceRequiredData[i] = result;
            }
            // In the new scheme, Initialize must run before ExperienceRequired is read, because
            // that is where the requirement table gets filled. AddExperience calls Initialize when
            // needed.
            usingNewLevelUpData = Five.SecurePrefs.GetBool("is_using_new_level_up_data");
            initialized = true;
        }

        // a level up everytime user has 200xp

	    public static int Level
	    {
	        get 
	        {
				if(usingNewLevelUpData)
				{
					return Five.SecurePrefs.GetInt("user_level");
				}
				else
				{
	            	return (int)Experience / Global.ExpRequirement;
				}
	        }
	    }

        public static long Experience
        {
            get 
            {
                return Five.SecurePrefs.GetLong("user_exp");
            }
        }

        public static long ExperienceRequired
        {
			get 
			{
				if(usingNewLevelUpData)
				{
					// Levels past the end of the table reuse the last requirement.
					if(Level >= experienceRequiredData.Length)
					{
						return experienceRequiredData[experienceRequiredData.Length - 1];	
					}
					return experienceRequiredData[Level];
				}
				return Global.ExpRequirement;
			}
        }

		public static long Coins
		{
			get 
			{
				return Five.SecurePrefs.GetLong("coins");
			}
		}

        public static void LevelUp()
        {
	        var level = Five.SecurePrefs.AddInt("user_level", 1);
            Albeza.AlbezaController.Instance.SaveProgress();
            Five.Singleton<AppController>.Instance.OnLevelUp(level);
        }

        public static long AddCoins(long coins)
        {
        	var value = Five.SecurePrefs.AddLong("coins", coins);
            Albeza.AlbezaController.Instance.SaveProgress();
            return value;
		}

        public static long AddExperience(int experience)
        {
	        if(!initialized)
				Initialize();
            long experienceResult = 0;
			if(usingNewLevelUpData) // calculates level up.
			{
				long currentXp = Experience;
				long modExperience = currentXp + experience;
				// The comparison is strictly greater, so landing exactly on the requirement does
				// not level up. ExperienceRequired is read again after each LevelUp, so each pass
				// uses the new level's figure. With 100 needed at every level, 80 plus 150 gives
				// 230, then 130, then 30, across two level ups; 80 plus 20 gives 100 and stays at
				// that level.
				while(modExperience > ExperienceRequired)
				{
					modExperience -= ExperienceRequired; 
					// The reduced experience is stored before LevelUp, so it is already saved when
					// OnLevelUp runs.
					Five.SecurePrefs.SetLong("user_exp", modExperience);
                    Albeza.AlbezaController.Instance.SaveProgress();
					LevelUp();
				}
				Five.SecurePrefs.SetLong("user_exp", modExperience);
                Albeza.AlbezaController.Instance.SaveProgress();
				experienceResult = modExperience;
			}
			else // doesnt actually level up, but it looks like there are levels.
			{
	            // This scheme only reports level crossings. user_level is left untouched, and the
	            // method returns 0.
	            long experiencePremod = Experience;
	            int levelPremod = (int)experiencePremod / Global.ExpRequirement;
	            int levelPostmod = (int)(experiencePremod + experience) / Global.ExpRequirement;

	            if( levelPremod < levelPostmod )
	            {
	                Five.SceneSingleton<MissionManager>.Instance.PlayerLevelUp(levelPostmod);
			        // MissionManager hears about every crossing, but AppController.OnLevelUp is
			        // called only for levels below 7 in this scheme.
			        if(levelPostmod < 7)
	                Five.Singleton<AppController>.Instance.OnLevelUp(levelPostmod);
	            }
	            Five.SecurePrefs.AddLong("user_exp", experience);
                Albeza.AlbezaController.Instance.SaveProgress();
			}
            return experienceResult;
        }
    }
}

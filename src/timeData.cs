/*
 * Keeps play-time and daily-cycle state: the first-play and last-check timestamps, a reward day
 * counter, the daily puzzle, and a capped count of level unlocks with its cooldown timer.
 * Everything is stored as a nine-int versioned array in PlayerPrefs and rewritten on each change,
 * with a dirty flag driving server upload. StoreStartTime must come before Load so that a first
 * run saves the current time. SetupFromLocalTime or SetupFromServerTime must run after Load to
 * compute new_day, which SetNewDay then clears.
 */
using UnityEngine;

public class timeData
{
    public const int TIME_DATA_VERSION = 2;
    public const string DATA_KEY = "WB_TimeData";
    
    int versionNumber;
    int dirty;
    
    int first_playtime;
    int last_time_check;
    
    int last_reward_day;
    
    int num_levels_unlocked_today;
    int level_unlock_timer;

    int daily_puzzle_played;
    int current_daily_puzzle = -1;
    
    bool new_day;

    public timeData()
    {
		
    }
    
    public void Reset( bool resetGame = false )
    {
        // daily_puzzle_played and the timestamps are left untouched, and dirty is raised only when
        // resetGame is true.
        last_reward_day = 0;
        num_levels_unlocked_today = 0;
        current_daily_puzzle = -1;
        
        if (resetGame) 
        {
            dirty = 1;
        }
        level_unlock_timer = 0;
    }

    public void StoreStartTime(int currentTime)
    {
		first_playtime = currentTime;
		last_time_check = currentTime;
    }
    
    public void Load()
    {
        if (PlayerPrefs.HasKey(DATA_KEY))
		{
			int[] data = PlayerPrefsX.GetIntArray(DATA_KEY);
			
			versionNumber = data[0];
			
			if (versionNumber < TIME_DATA_VERSION) 
			{
				// A version-1 record is read without level_unlock_timer, which keeps its current
				// value, and the record is rewritten at once in the current layout.
				if (versionNumber == 1) 
				{
					first_playtime = data [2];
					last_time_check = data [3];
					
					last_reward_day = data [4];
					
					num_levels_unlocked_today =  data [5];
					
					daily_puzzle_played = data [6];
					current_daily_puzzle = data [7];
				} 
				else if (versionNumber == 2) 
				{

				}
				
				dirty = 1;
				Save();
			} 
			else 
			{
				dirty = data[1];
				
				first_playtime = data [2];
				last_time_check = data [3];
				
				last_reward_day = data [4];
				
				num_levels_unlocked_today =  data [5];
				
				daily_puzzle_played = data [6];
				current_daily_puzzle = data [7];

				level_unlock_timer = data [8];
			}
		}
		else
		{
			// A first run starts with no daily puzzle chosen; -1 makes DailyChallengeLevel pick
			// one on the first request.
			daily_puzzle_played = 0;
			current_daily_puzzle = -1;
			dirty = 1;
			Save();
		}
    }
    
    public void Save()
    {
        int[] data = new int[9];
        
        data[0] = versionNumber = TIME_DATA_VERSION;
        data[1] = dirty;
        
   		data[2] = first_playtime;
   		data[3] = last_time_check;
   		
   		data[4] = last_reward_day;
   		
   		data[5] = num_levels_unlocked_today;
   		
   		data[6] = daily_puzzle_played;
   		data[7] = current_daily_puzzle;
   		
   		data [8] = level_unlock_timer;

        PlayerPrefsX.SetIntArray(DATA_KEY, data);
        PlayerPrefs.Save();
    }

    public void SetupFromLocalTime()
    {
        new_day = helper.CheckForNewDay(last_time_check, helper.GetCurrentTimestamp() );
    }
    
    public void SetupFromServerTime(int currentTimeStamp)
    {
        new_day = helper.CheckForNewDay(last_time_check, currentTimeStamp);
    }
    
    public void UpdateRewardDay()
    {
        last_reward_day++;
		dirty = 1;
		Save();
    }
    
    public string GetAsServerValue()
    {
        if (dirty == 1) 
        {
            // The order is version, first play, last check, reward day, unlocks today, unlock
            // timer, daily puzzle; daily_puzzle_played is not sent.
            string data = versionNumber + "," + first_playtime + "," + last_time_check + "," + last_reward_day + "," + num_levels_unlocked_today + "," + level_unlock_timer + "," + current_daily_puzzle;
            
            return data;
        }
        
        return null;
    }
    
    public void SetSaveToServer()
    {
        dirty = 0;
        Save();
    }
    
    public void RestoreData(string serverData)
    {
		// Fields are read in the GetAsServerValue order, with the last two read only for version
		// 2. Nothing is saved or marked clean here, so the values stay in memory until the next
		// Save.
		versionNumber = helper.GetCommaSeperatedValue(ref serverData, ",");
		
		first_playtime = helper.GetCommaSeperatedValue(ref serverData, ",");
		last_time_check = helper.GetCommaSeperatedValue(ref serverData, ",");
		
		last_reward_day = helper.GetCommaSeperatedValue(ref serverData, ",");
		
		num_levels_unlocked_today = helper.GetCommaSeperatedValue(ref serverData, ",");

		if (versionNumber == 2) 
		{
			level_unlock_timer = helper.GetCommaSeperatedValue(ref serverData, ",");
			current_daily_puzzle = helper.GetCommaSeperatedValue(ref serverData, ",");
		}
    }
    
    public bool IsNewDay()
    {
        return new_day;
    }
    
    public bool CompletedDailyChallenge()
    {
        return daily_puzzle_played == 1;
    }
    
    public int DailyChallengeLevel()
    {
		// -1 becomes 0 through GenerateDailyPuzzle, and the choice is saved so later calls return
		// the same level.
		if (current_daily_puzzle == -1) 
		{
			GenerateDailyPuzzle ();
			dirty = 1;
			Save ();
		}

        return current_daily_puzzle;
    }

    public void DailyChallengeComplete()
    {
        daily_puzzle_played = 1;
        dirty = 1;
        Save();
    }

	public void GenerateDailyPuzzle()
	{
		// Steps through puzzles 0 to 65 in turn; 65 advances to 66 and wraps to 0.
		current_daily_puzzle++;

		if (current_daily_puzzle > 65) {
			current_daily_puzzle = 0;
		}
	}
    
    public void SetNewDay( int currentTime )
    {
        daily_puzzle_played = 0;
        
	   	GenerateDailyPuzzle ();

	    // Clearing new_day stops IsNewDay reporting a new day again until the next setup check.
	    new_day = false;
	    
	    last_time_check = currentTime;
	    last_reward_day++;
        dirty = 1;
        Save();
    }
    
    public int LevelUnlocksLeft()
    {
		CheckUnlockTime ();
		
		// CheckUnlockTime runs first, so an expired cooldown restores the full allowance.
		return globals.UNLOCKS_BEFORE_WALL - num_levels_unlocked_today;
    }
    
    public string GetTimeToUnlock()
    {
		int time = helper.GetCurrentTimestamp () - level_unlock_timer;
		
		int timeLeft = globals.UNLOCK_TIME - time;
		
		return helper.GetTimeLeftAsString (timeLeft);
    }
    
    public void CheckUnlockTime()
    {
		// A value of 0 means no cooldown is running.
		if (level_unlock_timer == 0)
			return;
		
		int time = helper.GetCurrentTimestamp () - level_unlock_timer;
		
		int timeLeft = globals.UNLOCK_TIME - time;
		
		// Once more than UNLOCK_TIME has passed since the timer started, the count and the timer
		// both clear.
		if (timeLeft < 0) 
		{
			level_unlock_timer = 0;
			num_levels_unlocked_today = 0;
			dirty = 1;
			Save();
		}
    }
    
    public void AddUnlockLevelCount()
    {
		if (num_levels_unlocked_today == globals.UNLOCKS_BEFORE_WALL)
			return;
		
		num_levels_unlocked_today++;
		
		// The first unlock starts the timer, and hitting the cap restarts it, so the wait counts
		// from the last allowed unlock.
		if (num_levels_unlocked_today == 1) 
		{
			level_unlock_timer = helper.GetCurrentTimestamp();
		}
		
		if (num_levels_unlocked_today >= globals.UNLOCKS_BEFORE_WALL) 
		{
			num_levels_unlocked_today = globals.UNLOCKS_BEFORE_WALL;
			level_unlock_timer = helper.GetCurrentTimestamp();
		}
		
		dirty = 1;
		Save();
    }
    
    public void MakeDirty()
    {
        dirty = 1;
        Save();
    }
    
    public void ResetLevelUnlocks()
    {
		num_levels_unlocked_today = 0;
		dirty = 1;
		Save ();
    }
}

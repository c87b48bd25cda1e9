/*
 * Persists one map level's puzzle states and their timestamps in PlayerPrefs as integer arrays.
 * Load builds the key names from the level index, resets to defaults and then reads or creates
 * both arrays, so it must run before Save or the accessors. The states can also be packed into a
 * bitset for a server and unpacked again. They are compared with saveDataManager's level map to
 * decide whether the next or last level has just been unlocked.
 */
using UnityEngine;

public class singleplayer_level_GameData {

	private const int NUM_LEVELS = 15; 
	public const int LEVEL_DATA_VERSION = 1;

	// Player Prefs data:
	private int version;
	private int dirty;
	private int[] tileStates;
    private int[] timestamps;
	
	private int m_iLevelIndex;
    private string m_levelDataName;
    private string m_timestampDataName;

	public singleplayer_level_GameData() { }
	
	/// <summary>
	/// Defaults are every state 0 and every timestamp -1, marked dirty.
	/// </summary>
	public void Reset() {
		version = LEVEL_DATA_VERSION;
		dirty = 1;
		
		tileStates = new int[NUM_LEVELS];
		for(int i = 0; i < NUM_LEVELS; i++) {
			tileStates[i] = 0;
		}

        timestamps = new int[NUM_LEVELS];
        for (int i = 0; i < NUM_LEVELS; i++)
        {
            timestamps[i] = -1;
        } 
    }
	
	public void Load(int iLevelIndex) {
		m_iLevelIndex = iLevelIndex;
        m_levelDataName = "SD_level_data_" + m_iLevelIndex;
        m_timestampDataName = "SD_timestamps_" + m_levelDataName;
		
		Reset();
		
		if(PlayerPrefs.HasKey(m_levelDataName)) {
			// The stored layout is version, dirty flag and then one state per entry, so the states
			// start at index 2.
			int[] raw = PlayerPrefsX.GetIntArray(m_levelDataName);
			version = raw[0];
			dirty = raw[1];
			for(int i = 2; i < raw.Length; i++) {
				tileStates[i - 2] = raw[i];
			}
		}
		else {
			Save();
		}

        if (PlayerPrefs.HasKey(m_timestampDataName))
        {
            timestamps = PlayerPrefsX.GetIntArray(m_timestampDataName);
        }
        else
        {
            SaveTimestamps();
        }

        bool needsSaveUpdate = false; 
        if (needsSaveUpdate)
        {
            SaveTimestamps();
        }

        // Forces every state to 3 in memory only; Save returns early under this flag, so nothing
        // is written.
        if (globals.UNLOCK_ALL_LEVELS)
        {
            for (int i = 0; i < NUM_LEVELS; i++)
            {
                tileStates[i] = 3; //Complete
            }
        }
    }

	public void Save() {

		//DEBUG
		if (globals.UNLOCK_ALL_LEVELS || globals.DISABLE_SAVING)
		{ 
			return; 
		}
		// Two header slots plus 15 states make 17 ints.
		int[] raw = new int[2 + NUM_LEVELS ];
		raw[0] = version;
		raw[1] = dirty;
		
		for(int i = 2; i < raw.Length; i++) {
			raw[i] = tileStates[i - 2];
		}
		
		PlayerPrefsX.SetIntArray(m_levelDataName, raw);
		PlayerPrefs.Save();
	}

    public void SaveTimestamps()
    {
        PlayerPrefsX.SetIntArray(m_timestampDataName, timestamps);
        PlayerPrefs.Save();
    }

	public bool IsDirty() {
		return dirty == 1;
	}
	
	/// <summary>
	/// The flag is cleared before saving, so the stored copy records it as clean.
	/// </summary>
	public void SaveIfDirty() {
		if(dirty == 1) {
			dirty = 0;
			Save ();
		}
	}
	
	public int GetLevelState(int iLevel) {
		if (globals.UNLOCK_ALL_LEVELS) {
			return 1;
		}
		return tileStates[iLevel];
	}
	
	public void SetLevelState(int iLevel, int iLevelState) {
		tileStates[iLevel] = iLevelState;
		dirty = 1;
		Save();
	}
	
	/// <summary>
	/// Ten state-1 entries are needed; e.g. 7 complete leaves 3, and more than 10 gives a negative
	/// value.
	/// </summary>
	public int GetUnlocksToNextLevel() {
		int totalChallengesToUnlock = 10; 

		return (totalChallengesToUnlock - GetNumLevelsComplete());
	}
	
	public int GetNumLevelsComplete() {
		int numComplete = 0;
		for(int i = 0; i < NUM_LEVELS; i++) {
			if(tileStates[i] == 1) {
				numComplete++;
			}
		}
		return numComplete;
	}
	
	public bool HasUnlockedNextLevel() {
        
		// Returns false once the next map level's state is above 0, so true is reported only while
		// that level is still 0 and ten or more entries are complete.
		if (saveDataManager.Instance.LevelMapData.LevelMap_LevelStates[m_iLevelIndex + 1] > 0)
			return false; 
		
		if (GetUnlocksToNextLevel () <= 0) {
			return true;
		}
		return false;

	}


	public bool HasUnlockedLastLevel ()
	{
		if (saveDataManager.Instance.LevelMapData.LevelMap_LevelStates [m_iLevelIndex] >= MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_COMPLETE)
			return false;
		
		if (GetNumLevelsComplete() >= NUM_LEVELS) {
			return true;
		}
		return false;

	}
	
	public int GetCurrentLevel() {
		return m_iLevelIndex;
	}
	
	public string GetAsServerValue() {
		bitset bits = new bitset();
		
		for(int i = 0; i < tileStates.Length; i++) {
			// Each state takes two bits, with entry i at bits 2i and 2i+1, so 15 levels use 30
			// bits and only values 0 to 3 are represented.
			bits.SetBits((uint)tileStates[i], (2 * i), 2);
		}
		
		return bits.GetRawData().ToString();
	}
	
	public int GetVersion() {
		return this.version;
	}
	
	public void RestoreServerData(uint data) {
		bitset bits = new bitset();
		bits.SetRawData(data);
		
		for(int i = 0; i < tileStates.Length; i++) {
			tileStates[i] = (int)bits.GetBits((2 * i), 2);
		}
		
		dirty = 0;
		Save();
	}

	/// <summary>
	/// Sets the state of the level by temporarily saving it and then saving back over it.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="state">State.</param>
	public void SetTempState(int level, int state){
		// The new state is written to storage while memory keeps the old one; state 2 also stamps
		// the current time for this entry.
		int oldLevelState = tileStates [level];
		tileStates[level] = state;

        if (state == 2) 
        {
            //Set the timestamp
            int currentTimestamp = helper.GetCurrentTimestamp(); 
            timestamps[level] = currentTimestamp;
            SaveTimestamps(); 
        }

		Save();

		tileStates[level] = oldLevelState;

	}

    public int GetTimestamp(int level)
    {
        return timestamps[level];
    }


    public void MakeDirty() {
		dirty = 1;
		Save();
	}

}

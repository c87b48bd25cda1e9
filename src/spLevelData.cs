/*
 * Tracks each level's map state and the current level, stored as [version, dirty, currentLevel,
 * states...] in PlayerPrefs and written on every change. A dirty flag marks the record for upload.
 * GetAsServerValue and RestoreData exchange the states with the server as a version followed by
 * one digit per level. Reset must run before Load so the state array is sized.
 */
using UnityEngine;
using System;
using PlayFab.ClientModels;

public class spLevelData
{
	public const int LEVEL_DATA_VERSION = 1;
	public const string DATA_KEY = "SD_LevelData";
	
	int versionNumber;
	int dirty;
	
	public int currentLevel;
	
	public int[] LevelMap_LevelStates;
	
	public spLevelData()
	{
		
	}
	
	public void Reset()
	{		
		versionNumber = LEVEL_DATA_VERSION;
		dirty = 1;
		
		currentLevel = 0;

		// Plus 1 for tutorial level
		LevelMap_LevelStates = new int[dataStore.Instance.GetNumLevels() + 1];

		// Index 0 is the tutorial and starts unlocked; every other level starts locked and
		// unavailable.
		for (int i = 0; i < LevelMap_LevelStates.Length; i++) 
		{
			LevelMap_LevelStates [i] = MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_LOCKED_UNAVAILABLE;
		}

		LevelMap_LevelStates [0] = MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_UNLOCKED;
	}
	
	public void MakeDirty()
	{
		dirty = 1;
		Save();
	}

	public void Load()
	{
		if (PlayerPrefs.HasKey(DATA_KEY))
		{
			int[] data = PlayerPrefsX.GetIntArray(DATA_KEY);
			
			versionNumber = data[0];

			if (versionNumber < LEVEL_DATA_VERSION) 
			{
				if (versionNumber == 1) 
				{

				} 
				else if (versionNumber == 2) 
				{

				}
			} 
			else 
			{
                dirty = data[1];
                currentLevel = data[2];

				// Stored entries from index 3 onward map one-to-one onto the level states.
				for( int i = 3; i < data.Length; i++ )
				{
					LevelMap_LevelStates[i -3] = data[i];
				}
			}
		}
		else
		{
			Save();
		}
	}
	
	public void Save()
	{
		int[] data = new int[LevelMap_LevelStates.Length + 3 ];
		
		data[0] = versionNumber = LEVEL_DATA_VERSION;
		data[1] = dirty;
        data[2] = currentLevel;

		for( int i = 3; i < data.Length; i++ )
		{
			data[i] = LevelMap_LevelStates[i-3];
		}

		PlayerPrefsX.SetIntArray(DATA_KEY, data);
		PlayerPrefs.Save();
	}
	
	public void SetLevelState(int levelNum, int state)
	{
		if (levelNum >= LevelMap_LevelStates.Length)
			return;

		// States only move upward: a lower or equal state is ignored, so this method does not undo
		// a completed level.
		if (LevelMap_LevelStates[levelNum] >= state)
			return;
		
		LevelMap_LevelStates [levelNum] = state;
		
		dirty = 1;
		Save ();
	}
	
	public int GetLastUnlockedLevel()
	{
		// If the tutorial itself is not unlocked, the answer is 0.
		if (LevelMap_LevelStates [0] < MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_UNLOCKED)
			return 0;

		for (int i = 0; i < LevelMap_LevelStates.Length; i++) 
		{
			// Returns the level before the first state below 1; if every level is at least 1 the
			// result is the last level.
			if( LevelMap_LevelStates[i] < MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_LOCKED_AVAILABLE )
				return i-1;
		}

		return LevelMap_LevelStates.Length - 1;
	}

	public int CountLevelsCompleted()
	{
		int count = 0;

		for (int i = 0; i < LevelMap_LevelStates.Length; i++) 
		{
			// The tutorial at index 0 counts too.
			if( LevelMap_LevelStates[i] >= MapScreen_LevelButtonScript.LEVEL_BUTTON_STATE_COMPLETE )
				count++;
		}
		
		return count;
	}
	
	public string GetAsServerValue()
	{
		if (dirty == 1) 
		{
			string data = versionNumber.ToString () + ",";
			
			for (int i = 0; i < LevelMap_LevelStates.Length; i++) 
			{
				// Digits are joined without separators, so version 1 with states 1, 3, 0 gives
				// 1,130. This works only while each state is a single digit.
				data += LevelMap_LevelStates[i].ToString();
			}
			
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
		int version = helper.GetCommaSeperatedValue(ref serverData, ",");
		
		// Reads one character per level after the helper has taken the version off, so 130 sets
		// states 1, 3 and 0. The data is then marked as already on the server.
		for (int i = 0; i < serverData.Length; i++) 
		{
			char c = serverData[i];
			int iValue = (int)Char.GetNumericValue(c);

			LevelMap_LevelStates[i] = iValue;
		}
		
		dirty = 0;
		Save ();
	}
}

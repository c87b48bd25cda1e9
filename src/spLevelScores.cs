/*
 * Holds three scores for one level. They are saved under a per-level PlayerPrefs key as [version,
 * dirty, s0, s1, s2] and exchanged with the server as a colon list. Load must run first, since it
 * sets the key and allocates the scores through Reset.
 */
using UnityEngine;

public class spLevelScores
{
	public const int LEVEL_DATA_VERSION = 1;

	int version;
	int dirty;

	int[] scores;

	int m_iLevelIndex;
	string m_levelDataName;
	
	public spLevelScores()
	{
	}

	public void Reset()
	{
		version = LEVEL_DATA_VERSION;
		dirty = 1;

		scores = new int[3];

		for (int i = 0; i < 3; i++) 
		{
			scores[i] = 0;
		}
	}

	public void Load( int iLevelIndex )
	{
		m_iLevelIndex = iLevelIndex;
		m_levelDataName = "SD_level_scores_" + m_iLevelIndex;

		Reset ();

		if (PlayerPrefs.HasKey (m_levelDataName)) 
		{
			int[] data = PlayerPrefsX.GetIntArray(m_levelDataName);
			
			version = data [0];
			dirty = data [1];

			for (int i = 2; i < data.Length; i++) 
			{
				scores [i-2] = data [i];
			}

		} 
		else 
		{
			Save ();
		}
	}

	public void Save()
	{
		// Writing is skipped entirely when all levels are unlocked or saving is disabled, so
		// changes then live only in memory.
		if (globals.UNLOCK_ALL_LEVELS == false && globals.DISABLE_SAVING == false) 
		{
			int[] data = new int[5];

			data [0] = version;
			data [1] = dirty;

			for (int i = 2; i < data.Length; i++) 
			{
				data [i] = scores [i-2];
			}
			
			PlayerPrefsX.SetIntArray (m_levelDataName, data);
			PlayerPrefs.Save ();
		}
	}

	public bool IsDirty()
	{
		return dirty == 1;
	}

	public void MakeDirty()
	{
		dirty = 1;
		Save ();
	}

	public void SaveIfDirty()
	{
		if (dirty == 1) 
		{
			dirty = 0;
			Save ();
		}
	}

	public string GetAsServerValue()
	{
		string data = string.Empty;

		for (int i = 0; i < 3; i++) 
		{
			// Scores 120, 0 and 45 give 120:0:45:, with a trailing colon.
			data += scores[i].ToString() + ":";
		}

		return data;
	}

	public void RestoreServerData( string data )
	{
		for (int i = 0; i < 3; i++) 
		{
			scores[i] = helper.GetCommaSeperatedValue(ref data, ":");
		}

		// The restored scores match the server, so the level is saved as clean.
		dirty = 0;
		Save ();
	}

	public void SetScore( int difficulty, int score )
	{
		scores[difficulty] = score;
		dirty = 1;
		Save ();
	}

	public int GetScore( int difficulty )
	{
		return scores [difficulty];
	}
}

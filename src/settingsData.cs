/*
 * Persists the audio switch and a multiplayer player index as a versioned three-int array in
 * PlayerPrefs, rewriting the array on every change. Load also mutes audio when the stored switch
 * is off.
 */
using UnityEngine;
using PlayFab.ClientModels;

public class settingsData
{
	
	public const int SETTINGS_DATA_VERSION = 2;
	public const string DATA_KEY = "SD_SettingsData";
	
	int versionNumber;

	public int audio_enabled;

	private int mpPlayerIndex = -1;
	
	public settingsData()
	{
		
	}
	
	public void Reset()
	{
		versionNumber = SETTINGS_DATA_VERSION;

		audio_enabled = 1;
	}
	
	public void Load()
	{
		if (PlayerPrefs.HasKey(DATA_KEY))
		{
			int[] data = PlayerPrefsX.GetIntArray(DATA_KEY);
			
			versionNumber = data[0];
			
			if (versionNumber < SETTINGS_DATA_VERSION) 
			{
				// A version-1 record holds only the audio flag, so mpPlayerIndex keeps its -1
				// default before the record is rewritten in the current layout.
				if (versionNumber == 1) 
				{
					audio_enabled = data [1];
				} 
				else if (versionNumber == 2) 
				{
					audio_enabled = data [1];
					mpPlayerIndex = data [2];
				}

				Save ();
			} 
			else 
			{
				audio_enabled = data [1];
				mpPlayerIndex = data [2];
			}
		}
		else
		{
			Save();
		}

		if (audio_enabled == 0)
			AudioManager.Instance.SetAudioMute();
	}
	
	public void Save()
	{
		int[] data = new int[3];
		
		data[0] = versionNumber = SETTINGS_DATA_VERSION;
		data[1] = audio_enabled;
		data[2] = mpPlayerIndex;
		
		PlayerPrefsX.SetIntArray(DATA_KEY, data);
		PlayerPrefs.Save();
	}
	
	public void ToggleAudio()
	{
		// Any value other than 1 turns audio on.
		if (audio_enabled == 1) {
			audio_enabled = 0;
		} else {
			audio_enabled = 1;
		}

		Save ();
	}

	public int GetMPPlayerIndex()
	{
		return mpPlayerIndex;
	}
	
	public void SetMPPlayerIndex(int index)
	{
		mpPlayerIndex = index;
		Save ();
	}
}

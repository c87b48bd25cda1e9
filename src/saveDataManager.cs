/*
 * Owns every save-data object for the game, loads them from PlayerPrefs on first access, and
 * pushes changed categories to the server through playfabManager. Update uploads one dirty
 * category at a time in a fixed priority order. It blocks further uploads with savingToServer
 * until SaveUserDataResult reports back, and rests five minutes once nothing is dirty. Server
 * reads go through GetGameData or CheckCredits, and their results are routed back by key into the
 * matching object's RestoreData or CreditCheck. UploadAllGameData and MarkDataUploaded handle the
 * same seven categories as a single batch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PlayFab.ClientModels;
using PlayFab;


public class saveDataManager : MonoBehaviour
{

	public playerData PlayerData;
	public settingsData SettingsData;
	public spLevelData LevelMapData;
    public timeData TimeData;
	public crossPromoData promoData;
	public purchaseData purchases;

	public spLevelScores[] m_Scores;

	public int currentLevel;

	bool savingToServer;
	bool retrievingData;

	float saveTimer;

	bool initialised = false;

	bool checkedServerCredits = false;
	bool checkingCredits = false;

	bool gameActive = false;

	System.Action<bool> m_creditCheckCallback;
	System.Action<bool> m_recievedGameDataCallback;
	
	static saveDataManager instance = null;

	/*
	     * Singleton
	     */
	public static saveDataManager Instance
	{
		get {
			
			// The first access builds a new GameObject to host the component and initialises it
			// before returning, so the first caller receives loaded data.
			if(saveDataManager.instance == null){
				
				GameObject go = new GameObject();
				saveDataManager.instance = go.AddComponent<saveDataManager>();
	    		
				saveDataManager.instance.Init();
	    	}
			
			return saveDataManager.instance;

		}
	}

	FrameworkOverlay.LoginService m_loginService;

	public void Awake()
	{
		// Keeps the manager and its loaded data alive across scene loads.
		DontDestroyOnLoad (this);
	}

	public void Init()
	{
		// The guard makes a second call a no-op, so stored data is not loaded again over in-memory
		// changes.
		if(initialised == true)
			return;

		initialised = true;

		currentLevel = -1;

		savingToServer = false;
		retrievingData = false;

		saveTimer = 0.0f;
		
		// Each object is Reset before Load, so defaults exist for anything the stored data does
		// not cover; Load also needs the arrays that Reset allocates.
		PlayerData = new playerData();
		PlayerData.Reset ();
		PlayerData.Load();
		
		SettingsData = new settingsData ();
		SettingsData.Reset ();
		SettingsData.Load ();
		
		LevelMapData = new spLevelData ();
		LevelMapData.Reset ();
		LevelMapData.Load ();

		promoData = new crossPromoData ();
		promoData.Reset ();
		promoData.Load ();

		purchases = new purchaseData ();
		purchases.Reset ();
		purchases.Load ();

		TimeData = new timeData();
		
		// Holds one score record per level from dataStore, each stored under its own PlayerPrefs
		// key by index.
		m_Scores = new spLevelScores[dataStore.Instance.GetNumLevels()];
		for (int i = 0; i < m_Scores.Length; i++) 
		{
			m_Scores[i] = new spLevelScores ();
			m_Scores[i].Load (i);
		}

		// Update calls IsConnected on this service whenever it gets past the timer, so Init must
		// have run before SetGameActive(true).
		m_loginService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.LoginService>();
	}
	
	public void ResetGame()
	{
		// Wipes progress, times, promo data, per-level scores, achievements and inventory;
		// settings and purchases are left as they are.
		PlayerData.ResetGame ();
		PlayerData.Save ();

		LevelMapData.Reset ();
		LevelMapData.Save ();
		
		// Reset(true) marks the time data dirty, and the new start time is stamped from the
		// current clock before saving.
		TimeData.Reset (true);
		TimeData.StoreStartTime (helper.GetCurrentTimestamp ());
		TimeData.Save ();

		promoData.Reset ();
		promoData.Save ();

		for (int i = 0; i < m_Scores.Length; i++) 
		{
			m_Scores[i].Reset ();
		}
		
		achievementManager.Instance.ResetData ();
		
		Inventory.Instance.DeleteAll ();
		
		saveTimer = 0.0f;
	}

	public void SetGameActive(bool active)
	{
		gameActive = active;
	}
	
	void Update () 
	{
		// Nothing is uploaded until SetGameActive(true) has been called.
		if (!gameActive)
			return;

		// While the countdown runs, the frame does nothing else; SaveNow zeroes the countdown to
		// force an immediate check.
		if (saveTimer > 0.0f) 
		{
			saveTimer -= Time.deltaTime;
			return;
		} 
		
		// Only one upload is in flight at a time; SaveUserDataResult clears this flag.
		if (savingToServer == true)
			return;

		// Categories are tried in this order: level map, player, level, achievements, scores,
		// time, promo, purchases. Only the first dirty one is sent per pass. After a success the
		// timer is still zero, so the next frame sends the next dirty category.
		if (!m_loginService.IsConnected ()) 
		{
			return;
		}
		else if (LevelMapData.GetAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("LevelMapData", LevelMapData.GetAsServerValue(), SaveUserDataResult);
		} 
		else if (PlayerData.GetAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("PlayerData", PlayerData.GetAsServerValue (), SaveUserDataResult);
		} 
		else if (GetLevelDataAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("LevelData", GetLevelDataAsServerValue (), SaveUserDataResult);
		} 
		else if (achievementManager.Instance.GetAchievmentsAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("AchievementData", achievementManager.Instance.GetAchievmentsAsServerValue () , SaveUserDataResult);
		} 
		else if (GetScoreDataAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("ScoreData", GetScoreDataAsServerValue (), SaveUserDataResult);
		} 
		else if(TimeData.GetAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdateUserData("TimeData", TimeData.GetAsServerValue (), SaveUserDataResult);
		} 
		else if (promoData.GetAsServerValue () != null) 
		{
			savingToServer = true;
			// Promo and purchase data go through UpdatePubData, while the other categories use
			// UpdateUserData.
			playfabManager.Instance.UpdatePubData("PromoData", promoData.GetAsServerValue (), SaveUserDataResult);
		} 
		else if (purchases.GetAsServerValue () != null) 
		{
			savingToServer = true;
			playfabManager.Instance.UpdatePubData("PurchaseData", purchases.GetAsServerValue (), SaveUserDataResult);
		}
		else 
		{
			// Nothing was dirty, so the next check waits 300 seconds of active play, since
			// deltaTime only counts down while gameActive is set.
			saveTimer = 60.0f * 5.0f;
		}
		
	}
	
	public void GetGameData(System.Action<bool> recievedGameDataCallback)
	{

		// Only one pending callback is held, so a second call before the reply replaces it.
		m_recievedGameDataCallback = recievedGameDataCallback;

		playfabManager.Instance.GetPlayerData (PlayerDataRecieved);
	}
	
	public void CheckCredits(System.Action<bool> creditCheckCallback)
	{
		m_creditCheckCallback = creditCheckCallback;
		
		playfabManager.Instance.GetPlayerData (PlayerDataRecievedForCreditCheck);
	}
	
	public void PlayerDataRecievedForCreditCheck(bool success, Dictionary<string, UserDataRecord> Data)
	{
		// This will pass back a (pointer to a) dictionary of all the data it retrieved
		if (success) 
		{
			// Set only on a successful read, even when the server held no data.
			checkedServerCredits = true;
			if (Data == null || Data.Count == 0) 
			{
				Debug.Log ("No user data available");
			} 
			else 
			{
				foreach( KeyValuePair<string, UserDataRecord> pair in Data )
				{
					// Only the PlayerData entry is checked for credits; other keys are ignored
					// here.
					if( pair.Key == "PlayerData" )
					{
						PlayerData.CreditCheck( pair.Value.Value );
					}
				}
			}
		}
		
		// The callback runs whether or not the read succeeded, so CheckCredits must have stored a
		// non-null one.
		m_creditCheckCallback.Invoke (success);
	}

	public void SaveNow()
	{
		saveTimer = 0.0f;
	}
	
	public void PlayerDataRecieved(bool success, Dictionary<string, UserDataRecord> Data)
	{
		// This will pass back a (pointer to a) dictionary of all the data it retrieved
		if (success) 
		{
			if (Data == null || Data.Count == 0) 
			{
				Debug.Log ("No user data available");
			} 
			else 
			{
				foreach( KeyValuePair<string, UserDataRecord> pair in Data )
				{
					Debug.Log ("    " + pair.Key + " == " + pair.Value.Value);
					RestoreData(pair.Key, pair.Value.Value);
				}
			}

			// Records in PlayerPrefs that server data has been pulled down; this is set even when
			// the server had no entries.
			PlayerPrefs.SetInt( "savedata_synced_server", 1 );
			PlayerPrefs.Save();
		}
		
		m_recievedGameDataCallback.Invoke (success);

	}
	
	public void SaveUserDataResult(string key, bool success)
	{
		// A failed upload leaves the category dirty and the timer at zero, so the next Update
		// retries it.
		if (success == false) 
		{
			savingToServer = false;
			return;
		}
		
		if (key == "LevelMapData") 
		{ 
			LevelMapData.SetSaveToServer (); 
		}
		else if (key == "PlayerData") 
		{
			PlayerData.SetSaveToServer ();
		}
		else if (key == "LevelData") 
		{
			SetLevelDataSavedToServer ();
		}
		else if (key == "AchievementData") 
		{
			achievementManager.Instance.SetSavedToServer ();
		}
		else if (key == "ScoreData") 
		{
			SetScoreDataSavedToServer ();
		}
		else if (key == "TimeData") 
		{
			TimeData.SetSaveToServer  ();
		}
		else if (key == "PromoData") 
		{
			promoData.SetSaveToServer ();
		}
		else if( key == "PurchaseData" )
		{
			purchases.SetSaveToServer();
		}

		// Cleared only after the matching object has been marked clean, which lets Update move on
		// to the next category.
		savingToServer = false;
	}
	
	public void RestoreData(string key, string data)
	{
		
		// Keys without a branch here, PromoData among them, are ignored.
		if (key == "LevelMapData") 
		{
			LevelMapData.RestoreData(data);
		}
		else if (key == "PlayerData") 
		{
			PlayerData.RestoreData(data);
		}
		else if (key == "LevelData") 
		{
			RestoreLevelData(data);
		}
		else if (key == "AchievementData") 
		{
			achievementManager.Instance.RestoreData(data);
		}
		else if (key == "TimeData") 
		{
            TimeData.RestoreData(data);
        }
		else if(key == "ScoreData") 
		{
			RestoreScoreData(data);
		}
		else if( key == "PurchaseData" )
		{
			RestorePurchases(data);
		}
	}
	
	public string GetScoreDataAsServerValue()
	{
		// The whole score block is uploaded if any single level is dirty.
		bool bDirty = false;
		
		for (int iScoreIndex = 0; iScoreIndex < m_Scores.Length; iScoreIndex++) {
			if (m_Scores [iScoreIndex].IsDirty ()) {
				bDirty = true;
			}
		}
		
		if (bDirty == true) {
			// The format is version 1, then each level's colon list followed by a comma. Two
			// levels scoring 10,0,0 and 0,0,0 give 1,10:0:0:,0:0:0:, with a trailing comma.
			string data = "1,";
			
			for (int iScoreIndex = 0; iScoreIndex < m_Scores.Length; iScoreIndex++) {
				data += m_Scores [iScoreIndex].GetAsServerValue () + ",";
			}
			
			return data;
		}
		
		return null;
	}
	
	public void RestoreScoreData(string serverData)
	{
		int version = helper.GetCommaSeperatedValue (ref serverData, ",");
		
		string[] scoreEntries = serverData.Split(new char[] { ',' });
		// The trailing comma leaves an empty last entry after Split, hence the minus one. For
		// example, 10:0:0:,0:0:0:, splits into three parts and two levels are read.
		int entriesRead = scoreEntries.Length - 1;
		
		// Levels the server lists beyond those m_Scores holds are not restored.
		for (int i = 0; i < entriesRead && i < m_Scores.Length; i++) 
		{
			string dataString = helper.GetCommaSeperatedValueAsString( ref serverData, "," );
			
			m_Scores[i].RestoreServerData(dataString);
		}
	}

	public void RestorePurchases(string purchaseData)
	{

	}

	public string GetLevelDataAsServerValue()
	{
		return null;
	}
	
	public void RestoreLevelData(string serverData)
	{
		int version = helper.GetCommaSeperatedValue(ref serverData, ",");
		
		string[] dataEntries = serverData.Split(new char[] { ',' });
		int entriesRead = dataEntries.Length - 1;

		for (int i = 0; i < entriesRead; i++) 
		{
			int value = helper.GetCommaSeperatedValue (ref serverData, ",");
		}
	}
	
	public void SetLevelDataSavedToServer()
	{

	}
	
	public void SetScoreDataSavedToServer()
	{
		// After an upload, every dirty level is cleared and saved; clean levels are not rewritten.
		for (int i = 0; i < m_Scores.Length; i++) {
			m_Scores[i].SaveIfDirty();
		}
	}

	public void SetSinglePlayerLevel(int iLevelSelected)
	{
		currentLevel = iLevelSelected;
	}
	
	public void SetLevelState(int iLevel, int iState)
	{
		LevelMapData.SetLevelState (iLevel, iState);
	}

	public void SetTempLevelState(int iLevel, int iState)
	{
		if (globals.freePlayMode) {
			return;
		}
		if (currentLevel == -1)
						return;
	}

	public int GetListState(int listNumber)
	{
		return 0;
	}
	
	public void SetScore(int level, int difficulty, int score)
	{
		if( globals.freePlayMode )
			return;
		
		// -1 means no level is selected, which is the value currentLevel starts with.
		if (level == -1)
			return;
	
		// level must index m_Scores, and difficulty must be one of the three score slots.
		m_Scores[level].SetScore (difficulty, score);
	}
	
	public int GetScore(int level, int difficulty)
	{
		return m_Scores[level].GetScore (difficulty);
	}

	public void SetupTimeDataLocal()
	{
		// The start time is stamped before Load, so a stored record overwrites it and only a first
		// run keeps the current time.
		TimeData.StoreStartTime (helper.GetCurrentTimestamp ());
        TimeData.Load();
        TimeData.SetupFromLocalTime();
    }

    public void SetupTimeDataServer( int currentTime  )
    {
        // Same order as the local variant, but the new-day test uses the server's timestamp.
        TimeData.StoreStartTime(currentTime);
        TimeData.Load();
        TimeData.SetupFromServerTime(currentTime);

    }
    
    public bool IsNewDay()
    {
        return TimeData.IsNewDay();
    }
    
    public void AwardDailyReward( int currentTime )
    {
        TimeData.SetNewDay( currentTime );
    }
    
    public bool CompletedDailyChallenge()
    {
        return TimeData.CompletedDailyChallenge();
    }
    
    public int DailyChallengeLevel()
    {
        return TimeData.DailyChallengeLevel();
    }
    
    public void SetNewDay(int currentTime)
    {
        TimeData.SetNewDay(currentTime);
    }
    
	public void AwardDailyChallenge( int awardBonus )
	{
		PlayerData.AwardDailyChallenge ( awardBonus );
		TimeData.DailyChallengeComplete();
	}

	public string GetTileUnlockTimeAsString( int level, int listNum )
	{
		return helper.GetTimeLeftAsString( GetTileUnlockTime( level, listNum ) );
	}
	
	public int GetTileUnlockTime( int level, int listNum )
	{
		int time = 1;	//temp for new
		
		int timeRemaining = 86400 - (helper.GetCurrentTimestamp () - time);
		
		return timeRemaining;
	}
	
	public void UploadAllGameData( System.Action<bool> uploadSaveDataCallback )
	{
		// Gathers every dirty category into one dictionary for a single upload; purchase data is
		// not part of this batch.
		Dictionary<string, string> saveData = new Dictionary<string, string> ();

		if (LevelMapData.GetAsServerValue () != null) 
		{
			saveData.Add ("LevelMapData", LevelMapData.GetAsServerValue());
		}
		
		if (PlayerData.GetAsServerValue () != null) 
		{
			saveData.Add ("PlayerData", PlayerData.GetAsServerValue());
		}
		
		if (GetLevelDataAsServerValue () != null) 
		{
			saveData.Add ("LevelData", GetLevelDataAsServerValue());
		} 
		
		if (achievementManager.Instance.GetAchievmentsAsServerValue () != null) 
		{
			saveData.Add ("AchievementData", achievementManager.Instance.GetAchievmentsAsServerValue());
		}
		
		if (GetScoreDataAsServerValue () != null) 
		{
			saveData.Add ("ScoreData", GetScoreDataAsServerValue());
		} 
		
		if (TimeData.GetAsServerValue () != null) 
		{
			saveData.Add ("TimeData", TimeData.GetAsServerValue());
		} 
		
		if (promoData.GetAsServerValue () != null) 
		{
			saveData.Add ("PromoData", promoData.GetAsServerValue());
		}

		playfabManager.Instance.UploadGameData ( saveData, uploadSaveDataCallback );
	}
	
	public bool hasCheckedServerCredits()
	{
		return checkedServerCredits;
	}

	public bool HasPendingData()
	{
		return false;
	}

	public void MarkDataUploaded()
	{
		// Clears the dirty flags of the same seven categories that UploadAllGameData gathers, each
		// only if it is still dirty.
		if( LevelMapData.GetAsServerValue () != null )
		{
			LevelMapData.SetSaveToServer();
		}

		if( PlayerData.GetAsServerValue () != null )
		{
			PlayerData.SetSaveToServer();
		}
		
		if( GetLevelDataAsServerValue () != null )
		{
			SetLevelDataSavedToServer ();
		}
		
		if( achievementManager.Instance.GetAchievmentsAsServerValue () != null )
		{
			achievementManager.Instance.SetSavedToServer();
		}
		
		if( GetScoreDataAsServerValue () != null )
		{
			SetScoreDataSavedToServer();
		}
		
		if( TimeData.GetAsServerValue () != null )
		{
			TimeData.SetSaveToServer();
		}
		
		if( promoData.GetAsServerValue () != null ) 
		{
			promoData.SetSaveToServer();
		}
	}
}

using CoreFramework;
using UnityEngine;

/// <summary>
/// Stored in PlayerPrefs as an int array of 6: version, dirty, credits, hints, purchased flag, rate
/// state.
/// </summary>
public class playerData
{

	public const int PLAYER_DATA_VERSION = 2;
	public const string DATA_KEY = "SG_PlayerData";

	private int versionNumber;
	private int dirty;
	private int credits;
	private int hints;
	private int has_purchased;
	private int rate_app_state;

	private int cachedCredits;


	/// <summary>
	/// default constructors
	/// </summary>
	public playerData() {
		
	}

	/// <summary>
	/// Reset the data when we start a new game
	/// </summary>
	public void Reset() {
		versionNumber = PLAYER_DATA_VERSION;

		// A new game starts with 50 credits and 11 hints; ResetGame raises lower balances back to
		// these amounts.
		credits = 50;
		hints = 11;
		dirty = 1;
		has_purchased = 0;
		// The rate-prompt state starts at 3, SetNextRateState adds 3 each time, and -1 switches
		// the prompt off.
		rate_app_state = 3;
		cachedCredits = 0;
	}


	/// <summary>
	/// Reset the data that the player can change in game (without uninstalling). runs on game start/restart
	/// </summary>
	public void ResetGame() {
		//no bad stuff, make sure the user can play from where they left
		if (credits < 50) {
			credits = 50;
		}
		if (hints < 11) {
			hints = 11;		
		}
  		// Marks dirty without saving; the values persist only on a later Save.
  		dirty = 1;
	}

	/// <summary>
	/// Awards the daily challenge.
	/// </summary>
	/// <param name="awardBonus">Award bonus.</param>
	public void AwardDailyChallenge(int awardBonus)
	{
		// Always at least 5 credits plus the bonus; AddCredits already saves, so the extra Save
		// repeats the write.
		AddCredits(5 + awardBonus);
		dirty = 1;
		Save(); 
	}

	/// <summary>
	/// Make this dirty so it get's saved to the server.
	/// </summary>
	public void MakeDirty() {
		dirty = 1;
		Save ();
	}

	/// <summary>
	/// Load data from PlayerPrefs.
	/// </summary>
	public void Load() {
		if (PlayerPrefs.HasKey (playerData.DATA_KEY)) {
			int[] data = PlayerPrefsX.GetIntArray (DATA_KEY);
			versionNumber = data [0];
			// Version 1 data had no rate state, so rate_app_state keeps its in-memory value (3
			// after Reset) and the data is rewritten as version 2.
			if (versionNumber < PLAYER_DATA_VERSION) {
				if (versionNumber == 1) {
					credits = data [2];
					hints = data [3];
					has_purchased = data [4];

				} else if (versionNumber == 2) {

				}
				dirty = 1;
				Save ();
			} else {
				//get the saved data form the array
				dirty = data [1];
				credits = data [2];
				hints = data [3];
				has_purchased = data [4];
				rate_app_state = data[5];
			}

			// The bank service balance is synced to the loaded credits; when no saved data exists
			// it is left unchanged.
			GlobalDirector.Service<CoreFramework.BankService>().SetBalance("credits", credits);
        } else {
			Save ();
		}
	}

	/// <summary>
	/// save the data to playerprefs.
	/// </summary>
	public void Save() {
		//array 
		int[] data = new int[6];

		//update this when the data stored chanes, switch on version number when loading legacy data
		data [0] = versionNumber = PLAYER_DATA_VERSION;
		data [1] = dirty;
		data [2] = credits;
		data [3] = hints;
		data [4] = has_purchased;
		data[5] = rate_app_state;

		PlayerPrefsX.SetIntArray (playerData.DATA_KEY, data);

		PlayerPrefs.Save ();

	}

	/// <summary>
	/// Gets the credits.
	/// </summary>
	/// <returns>The credits.</returns>
	public int GetCredits() {
		return credits;
	}

	/// <summary>
	/// Adds the credits.
	/// </summary>
	/// <param name="numCredits">Number credits.</param>
	public void AddCredits(int numCredits) {
		Debug.Log("Add Credits - " + numCredits.ToString());
		credits += numCredits;
		dirty = 1;
		Save ();

		GlobalDirector.Service<CoreFramework.BankService>().SetBalance("credits", credits);
		saveDataManager.Instance.SaveNow ();
	}

	/// <summary>
	/// Uses the credits.
	/// </summary>
	/// <returns><c>true</c>, if credits was used, <c>false</c> otherwise.</returns>
	/// <param name="numCredits">Number credits.</param>
	public bool UseCredits(int numCredits) {
		// Refuses without changing anything when the balance is too small, so credits never go
		// negative here.
		if (credits < numCredits) {
			
			return false;
		}

		credits -= numCredits;
		dirty = 1;
		Save ();
		GlobalDirector.Service<CoreFramework.BankService>().SetBalance("credits", credits);
		saveDataManager.Instance.SaveNow ();
		return true;
	}

	/// <summary>
	/// Gets the hints.
	/// </summary>
	/// <returns>The hints.</returns>
	public int GetHints() {
		return hints;
	}

	/// <summary>
	/// Adds the hints.
	/// </summary>
	/// <param name="numHints">Number hints.</param>
	public void AddHints(int numHints) {
		hints += numHints;
		dirty = 1;
		Save ();
	}

	/// <summary>
	/// Uses the hint.
	/// </summary>
	public void UseHint() {
		// No lower bound check, so hints can go below zero if called at zero.
		hints--;
		dirty = 1;
		Save ();
	}

	/// <summary>
	/// Determines whether this instance is dirty.
	/// </summary>
	/// <returns><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</returns>
	public bool IsDirty() {
		if (dirty == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets as server value.
	/// </summary>
	/// <returns>The as server value.</returns>
	public string GetAsServerValue() {


		if (dirty == 1) {
			// Field order must match the reads in RestoreData: version, credits, hints, purchased,
			// rate state.
			string retValue = versionNumber + "," + credits + "," + hints  + "," + has_purchased + "," + rate_app_state ;
			return retValue;
		}
		return null;

	}

	/// <summary>
	/// Sets the state to not dirty.
	/// </summary>
	public void SetSaveToServer() {
		dirty = 0;
		Save ();
	}

	/// <summary>
	/// Restores the data from server.
	/// </summary>
	/// <param name="serverData">Server data.</param>
	public void RestoreData(string serverData) {

		// Each call consumes the next value from serverData, so these reads must stay in the order
		// GetAsServerValue writes them.
		versionNumber = helper.GetCommaSeperatedValue (ref serverData, ",");
		credits = helper.GetCommaSeperatedValue (ref serverData, ",");
		hints = helper.GetCommaSeperatedValue (ref serverData, ",");
		has_purchased = helper.GetCommaSeperatedValue (ref serverData, ",");
		rate_app_state = helper.GetCommaSeperatedValue (ref serverData, ",");
			
	}

	/// <summary>
	/// Credits the check to make sure it hasn't been dodged.
	/// </summary>
	/// <param name="serverData">Server data.</param>
	public void CreditCheck(string serverData) {

		versionNumber = helper.GetCommaSeperatedValue (ref serverData, ",");
		int newCredits = helper.GetCommaSeperatedValue (ref serverData, ",");
		// Only the credit value is taken from the server; a mismatch overwrites the local balance
		// and marks it for resync.
		if (newCredits != credits) {
			credits = newCredits;
			dirty = 1;
			Save ();
		}
	}

	/// <summary>
	/// Sets the has purchased.
	/// </summary>
	/// <returns><c>true</c>, if has purchased was set to 1, <c>false</c> if it was already 1.</returns>
	public bool SetHasPurchased() {
		if (has_purchased == 0) {
			has_purchased = 1;
			dirty = 1;
			Save();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance has purchased.
	/// </summary>
	/// <returns><c>true</c> if this instance has purchased; otherwise, <c>false</c>.</returns>
	public bool HasPurchased() {
		return has_purchased == 1;
	}

	/// <summary>
	/// Gets the state of the rate.
	/// </summary>
	/// <returns>The rate state.</returns>
	public int GetRateState() {
		return rate_app_state;
	}

	public void SetNextRateState() {
        rate_app_state += 3;
		dirty = 1;
		Save();
    }

    public void DisableRateApp() {
        rate_app_state = -1;
		dirty = 1;
		Save();
	}
}

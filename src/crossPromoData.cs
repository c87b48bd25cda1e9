using UnityEngine;

/// <summary>
/// Stored in PlayerPrefs as an int array of 7: version, dirty, installed flag, then four
/// finished-level flags.
/// </summary>
public class crossPromoData
{
	public const int DATA_VERSION = 1;
	public const string DATA_KEY = "SG_CrossPromoData";

	private int versionNumber;
	private int dirty;
	private int has_installed;
	private int[] finished_level;

	/// <summary>
	/// default constructors
	/// </summary>
	public crossPromoData() {
	}

	/// <summary>
	/// Reset the data
	/// </summary>
	public void Reset() {
		versionNumber = DATA_VERSION;
		dirty = 1;
		has_installed = 0;
		// Load writes into this array without creating it, so Reset must run before Load.
		finished_level = new int[4];
		for (int i = 0; i < 4; i++) {
			finished_level [i] = 0;
		}
	}

	/// <summary>
	/// Load data from PlayerPrefs.
	/// </summary>
	public void Load() {
		if (PlayerPrefs.HasKey (crossPromoData.DATA_KEY)) {
			int[] data = PlayerPrefsX.GetIntArray (DATA_KEY);
			versionNumber = data [0];
			// DATA_VERSION is 1 and the version stored is always at least 1, so this upgrade
			// branch does not run yet; a future layout change raises DATA_VERSION and handles the
			// old layout here.
			if (versionNumber < DATA_VERSION) {
				if (versionNumber == 1) {
					has_installed = data [2];
					finished_level [0] = data [3];
					finished_level [1] = data [4];
					finished_level [2] = data [5];
					finished_level [3] = data [6];
				} else if (versionNumber == 2) {

				}
				// Upgraded data is marked dirty and rewritten in the current layout right away.
				dirty = 1;
				Save ();
			} else {
				//get the saved data form the array
				dirty = data [1];
				has_installed = data [2];
				finished_level [0] = data [3];
				finished_level [1] = data [4];
				finished_level [2] = data [5];
				finished_level [3] = data [6];
			}
		} else {
			// No saved data yet: writes the current in-memory values, so Reset is expected to have
			// run.
			Save ();
		}
	}

	/// <summary>
	/// save the data to playerprefs.
	/// </summary>
	public void Save() {
		//array 
		int[] data = new int[7];

		//update this when the data stored chanes, switch on version number when loading legacy data
		data [0] = versionNumber = DATA_VERSION;
		data [1] = dirty;
		data [2] = has_installed;
		data [3] = finished_level [0];
		data [4] = finished_level [1];
		data [5] = finished_level [2];
		data [6] = finished_level [3];

		PlayerPrefsX.SetIntArray (crossPromoData.DATA_KEY, data);

		PlayerPrefs.Save ();

	}

	/// <summary>
	/// Gets as server value.
	/// </summary>
	/// <returns>The as server value.</returns>
	public string GetAsServerValue() {


		// Returns null when nothing changed since the last server sync.
		if (dirty == 1) {
			bitset flags = new bitset ();
			// Each flag occupies one bit: installed at bit 0, levels 0 to 3 at bits 1 to 4.
			flags.SetBits ((uint)this.has_installed, 0, 1);
			flags.SetBits ((uint)this.finished_level [0], 1, 1);
			flags.SetBits ((uint)this.finished_level [1], 2, 1);
			flags.SetBits ((uint)this.finished_level [2], 3, 1);
			flags.SetBits ((uint)this.finished_level [3], 4, 1);
			string retValue = versionNumber + "," + flags.GetRawData() ;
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

	}



	/// <summary>
	/// Marks the promoted app as installed.
	/// </summary>
	public void SetInstalled() {
		if (has_installed == 0) {
			has_installed = 1;
			dirty = 1;
			Save ();
			saveDataManager.Instance.SaveNow ();
		}
	}

	/// <summary>
	/// Accepts levels 0 to 3; a negative level throws on the array index.
	/// </summary>
	public void SetLevelUnlocked(int level) {
		if (level > 3)
			return;
		if (finished_level [level] == 0) {
			finished_level [level] = 1;
			dirty = 1;
			Save ();
			// Saved locally first, then pushed through the save manager immediately.
			saveDataManager.Instance.SaveNow ();
		}
	}

	/// <summary>
	/// Make this dirty so it get's saved to the server.
	/// </summary>
	public void MakeDirty() {
		dirty = 1;
		Save ();
	}

}

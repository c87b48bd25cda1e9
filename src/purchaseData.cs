/*
 * Keeps three one-off purchase flags (0 or 1) in a versioned int array in PlayerPrefs, and tracks
 * a dirty flag for server upload. Reset must run before Load, because Load writes into the array
 * that Reset allocates. Every change is written back at once through Save. GetAsServerValue yields
 * a string only while the data is dirty, and SetSaveToServer clears the flag after an upload
 * succeeds.
 */
using UnityEngine;
using PlayFab.ClientModels;

public class purchaseData
{
	
	public const int DATA_VERSION = 1;
	public const string DATA_KEY = "SG_PurchaseData";

	int versionNumber;
	int dirty;

	public const int kiPurchaseItemPuzzlePack1 = 0;
	public const int kiPurchaseItemPuzzlePack2 = 1;
	public const int kiPurchaseItemPuzzlePack3 = 2;

	public const int kiMaxPurchaseItems = 3;

	int[] purchasedItems;

	public purchaseData()
    {
		
    }

	public void Reset()
	{
		versionNumber = DATA_VERSION;
		dirty = 1;
		
		purchasedItems = new int[kiMaxPurchaseItems];

		for (int i = 0; i < kiMaxPurchaseItems; i++) 
		{
			purchasedItems [i] = 0;
		}
	}
	
	public void Load()
	{
		if (PlayerPrefs.HasKey(DATA_KEY))
		{
			// The stored layout is [version, dirty, pack1, pack2, pack3]. An older version is not
			// read; it is rewritten from the reset values and marked for upload.
			int[] data = PlayerPrefsX.GetIntArray(DATA_KEY);
			
			versionNumber = data[0];

			if (versionNumber < DATA_VERSION) 
			{
				dirty = 1;
				Save();
			} 
			else 
			{
				dirty = data[1];
				purchasedItems [kiPurchaseItemPuzzlePack1] = data [2];
				purchasedItems [kiPurchaseItemPuzzlePack2]= data [3];
				purchasedItems [kiPurchaseItemPuzzlePack3] = data [4];
			}
		}
		else
		{
			Save();
		}
	}
	
	public void Save()
	{
		int[] data = new int[5];
		
		data[0] = versionNumber = DATA_VERSION;
		data[1] = dirty;
		data [2] = purchasedItems [kiPurchaseItemPuzzlePack1];
		data [3] = purchasedItems [kiPurchaseItemPuzzlePack2];
		data [4] = purchasedItems [kiPurchaseItemPuzzlePack3];

		PlayerPrefsX.SetIntArray(DATA_KEY, data);
		PlayerPrefs.Save();
	}
	
	public string GetAsServerValue()
	{
		if (dirty == 1) 
		{
			// pack into a single int
			bitset bits = new bitset();
			
			// Each flag takes a one-bit slot at positions 0, 1 and 2, so buying packs 1 and 3 sets
			// bits 0 and 2.
			bits.SetBits ((uint)purchasedItems [0], 0, 1);
			bits.SetBits ((uint)purchasedItems [1], 1, 1);
			bits.SetBits ((uint)purchasedItems [2], 2, 1);
			
			string data = versionNumber + "," + bits.GetRawData ();
			
			return data;

		}
		
		return null;
	}
	
	public void SetSaveToServer()
	{
		dirty = 0;
		Save();
	}
	
	public void MakeDirty()
	{
		dirty = 1;
		Save();
	}

	public bool HasPurchasedItem(int iItem)
	{
		return purchasedItems [iItem] == 1;
	}

	public void PurchaseItem(int iItem)
	{
		purchasedItems [iItem] = 1;
		Save ();
	}
}

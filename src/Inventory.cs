/*
 * Keeps a lazily created, shared set of 32 item slots, indexed by item type, that persist their
 * counts in PlayerPrefs. Each slot uses its own key, built from its index. Inventory looks slots
 * up, treats never-saved slots as absent, and routes writes through InventoryItem.SetNumItems. A
 * separate PlayerPrefs flag records that changes are waiting for upload: SetItem sets it,
 * SetSavedToServer clears it, and the constructor reloads it.
 */
using UnityEngine;

public class Inventory
{
    /// <summary>
    /// Created on the first read of Instance; the constructor is private, so that property is the
    /// only way to get the object.
    /// </summary>
    static Inventory instance = null;
    InventoryItem[] m_InventoryItems;
    bool m_onlineDirty;

    Inventory()
    {
        m_onlineDirty = false;
        
        if (PlayerPrefs.HasKey("SD_inventory_online_dirty") && PlayerPrefs.GetInt("SD_inventory_online_dirty") == 1)
        {
            m_onlineDirty = true;
        }

        Init();
    }

    public static Inventory Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Inventory();
            }
            return instance;
        }
    }

    public void Init()
    {
        // Returns early once the slots exist, so calling Init again keeps the loaded counts.
        if (m_InventoryItems != null)
            return;

        // Each slot loads its saved count when constructed, and any iType outside 0–31 makes the
        // lookups below throw.
        m_InventoryItems = new InventoryItem[32];

        for (int i = 0; i < m_InventoryItems.Length; ++i)
        {
            m_InventoryItems[i] = new InventoryItem(i);
        }
    }
    
    // if itemExists is true then also consider items with 0 num
    public bool HasItem(int iType, bool itemExists=false)
    {
        InventoryItem item = GetItem(iType);
        if (item == null)
            return false;

         // Example: a slot saved with a count of 0 gives false by default and true when itemExists
         // is true, because GetItem already returned null for slots never saved.
         if (!itemExists && item.GetNumItems() <= 0)
            return false;

         return item.Exists();
    }

    public InventoryItem GetItem(int iType)
    {
        // A slot is present only after it was loaded from, or written to, PlayerPrefs.
        if (m_InventoryItems[iType].Exists ())
        {
            return m_InventoryItems[iType];
        }
        return null;
    }

    public int GetNumItems(int iType)
    {
        InventoryItem item = this.GetItem(iType);
        return item == null ? 0 : item.GetNumItems();
    }

    public void SetItem(int iType, int iNumItems = 1)
    {
        InventoryItem item = GetItem(iType);
        if (item == null)
        {
            // Both branches end in SetNumItems, which writes the count and marks the slot as
            // existing.
            AddItem(iType, iNumItems);
        }
        else
        {
            item.SetNumItems(iNumItems);
        }

        m_onlineDirty = true;
        // Persisted and flushed at once, so the pending-upload state survives a restart.
        PlayerPrefs.SetInt("SD_inventory_online_dirty", 1);
        PlayerPrefs.Save();
    }

    public void AddItem(int iType, int iNumItems)
    {
        // The slot's count is replaced with iNumItems, not increased by it.
        m_InventoryItems[iType].SetNumItems(iNumItems);
    }

    public string GetInventoryAsServerValue()
    {
        if (m_onlineDirty)
        {
            bitset b64 = new bitset();
            
            for (int i = 0; i < m_InventoryItems.Length; ++i)
            {
            }
        }

        return null;
    }

    public void SetSavedToServer()
    {
        m_onlineDirty = false;
        PlayerPrefs.SetInt("SD_inventory_online_dirty", 0);
        PlayerPrefs.Save();
    }
    
    public void DeleteAll()
    {
        for (int i = 0; i < m_InventoryItems.Length; ++i)
        {
            // Clears each slot's key and in-memory state, but leaves the online dirty flag as it
            // is and does not call PlayerPrefs.Save.
            m_InventoryItems[i].DeleteKey();
        }
    }
}

// InventoryItem
public class InventoryItem
{
    // constants
    public const int kiTutorialDisplayed = 0;
    public const int kiRateAppLastDisplayed = 1;

    int m_iType;
    int m_iNumItems;
    bool m_bDirty;
    bool m_bExists;
    string m_filename;

    public InventoryItem(int iType)
    {
        m_iType = iType;
        m_filename = "SD_inventory_item_" + m_iType.ToString();
        m_bDirty = false;
        m_bExists = false;
        Load();
    }

    public int GetItemType()
    {
        return m_iType;
    }

    public int GetNumItems()
    {
        return m_iNumItems;
    }

    public void AddItem(int iNumItems)
    {
        // Changes only the in-memory count and dirty flag; nothing reaches PlayerPrefs until Save
        // or SetNumItems runs.
        m_iNumItems += iNumItems;
        m_bDirty = true;
    }

    public void UsetItem(int iNumItems)
    {
        m_iNumItems -= iNumItems;
        m_bDirty = true;
    }

    public bool IsDirty()
    {
        // Reading the flag clears it, so a second call returns false until the count changes
        // again.
        if (m_bDirty)
        {
            m_bDirty = false;
            return true;
        }
        return false;
    }

    public bool Exists()
    {
        return m_bExists;
    }

    public void SetNumItems(int iNumItems)
    {
        m_iNumItems = iNumItems;
        Save();
    }

    public void Save()
    {
        m_bExists = true;
        // Marks the slot existing and writes the count without PlayerPrefs.Save, so flushing to
        // disk is left to a later save.
        PlayerPrefs.SetInt(m_filename, m_iNumItems);

    }

    public void Load()
    {
        // A missing key leaves the slot absent with a count of 0.
        if (PlayerPrefs.HasKey(m_filename))
        {
            m_bExists = true;
            m_iNumItems = PlayerPrefs.GetInt(m_filename);
        }
    }

    public void DeleteKey()
    {
        m_bExists = false;
        m_iNumItems = 0;
        PlayerPrefs.DeleteKey(m_filename);
    }
}

/*
 * Holds the game's single save record: money, cash, level, tutorial flags, hunting areas, weapons
 * and item counts. Instance builds it on first use from built-in defaults and then overwrites them
 * from PlayerPrefs if a save exists. WriteData writes the same keys back. The buy, entry and use
 * methods check the rule first and change nothing on failure. They report the outcome as 0 or a
 * negative code, which callers map to messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfo
{
	public static bool Sound = true;
	public static bool IsIAP = false;
	public static bool IsCash = true;

	private static PlayerInfo m_Instance;

	public int PlayerLanguage;
	public int Money = 500;
	public int Cash;
	public int Level = 1;
	public int HuntingGround;
	public bool[] m_IsTeaching = new bool[5];

	private List<HuntingAreaInfo> m_HuntingArea = new List<HuntingAreaInfo>();
	private List<Weapon> m_Weapon = new List<Weapon>();
	private List<ShopItem> m_Item = new List<ShopItem>();
	private List<int> m_ItemCount = new List<int>();
	private int m_CurrentWeapon;

	public static PlayerInfo Instance()
	{
		if(m_Instance == null)
		{
			m_Instance = new PlayerInfo();
		}
		return m_Instance;
	}

	/// <summary>
	/// Dropping the instance makes the next Instance call rebuild from defaults and PlayerPrefs.
	/// </summary>
	public static void Reset()
	{
		m_Instance = null;
	}

	private PlayerInfo()
	{
		SystemLanguage tLang = Application.systemLanguage;
		// 0 for any Chinese system language and 1 otherwise. It indexes the two-entry name arrays
		// in ShopItem and SceneManager.PopInfo.
		PlayerLanguage = (tLang == SystemLanguage.Chinese || tLang == SystemLanguage.ChineseSimplified || tLang == SystemLanguage.ChineseTraditional) ? 0 : 1;

		foreach(string tArea in new string[]{ "0/1/100/0/False/-400/200", "0/3/150/300/False/300/300", "0/5/200/600/False/-200/-250", "0/8/250/1000/False/400/-200" })
		{
			HuntingAreaInfo tInfo = new HuntingAreaInfo();
			tInfo.Init(tArea);
			m_HuntingArea.Add(tInfo);
		}

		AddWeapon("M16A4", 0, false, 100, 200, 30, 0.2f);
		AddWeapon("SVD", 1500, false, 150, 300, 10, 0.8f);
		AddWeapon("M24", 4000, false, 250, 400, 5, 1.2f);
		AddWeapon("AWM", 300, true, 400, 600, 5, 1.5f);
		// Only the first weapon is owned by default. A loaded save replaces this with its own
		// flags.
		m_Weapon[0].IsOwned = true;

		AddItem("时间+30秒", "Time +30s", 100, false, 9);
		AddItem("延时", "Extra time", 50, true, 1);
		AddItem("弹夹", "Clip", 100, false, 9);
		AddItem("稳定器", "Stabilizer", 80, true, 1);
		AddItem("测距仪", "Rangefinder", 60, true, 1);
		AddItem("连击奖励", "Combo bonus", 100, true, 1);
		AddItem("通行证", "Pass", 200, true, 1);

		// WriteData writes Money first, so its presence marks a save. The lists are built above
		// before this block, so the saved values can be applied by index.
		if(PlayerPrefs.HasKey("Money"))
		{
			Money = PlayerPrefs.GetInt("Money");
			Cash = PlayerPrefs.GetInt("Cash");
			Level = PlayerPrefs.GetInt("Level");
			for(int i = 0; i < m_IsTeaching.Length; i++)
			{
				m_IsTeaching[i] = PlayerPrefs.GetInt("Teaching" + i) == 1;
			}
			for(int i = 0; i < m_HuntingArea.Count; i++)
			{
				// Each area is re-initialised from the string WriteData stored with its ToString.
				m_HuntingArea[i].Init(PlayerPrefs.GetString("Area" + i));
			}
			for(int i = 0; i < m_Weapon.Count; i++)
			{
				m_Weapon[i].IsOwned = PlayerPrefs.GetInt("Weapon" + i) == 1;
			}
			m_CurrentWeapon = PlayerPrefs.GetInt("CurrentWeapon");
			for(int i = 0; i < m_Item.Count; i++)
			{
				m_ItemCount[i] = PlayerPrefs.GetInt("Item" + i);
			}
		}
	}

	private void AddWeapon(string aName, int aPrice, bool aIsCash, float aDamage, float aRange, int aClipSize, float aFireInterval)
	{
		Weapon tWeapon = new Weapon();
		tWeapon.Name = aName;
		tWeapon.Price = aPrice;
		tWeapon.IsCash = aIsCash;
		tWeapon.Damage = aDamage;
		tWeapon.Range = aRange;
		tWeapon.ClipSize = aClipSize;
		tWeapon.FireInterval = aFireInterval;
		tWeapon.m_Crosshair = Resources.Load("Weapon/" + aName + "Crosshair") as Texture;
		tWeapon.m_Snipe = Resources.Load("Weapon/" + aName + "Snipe") as Texture;
		tWeapon.m_Snipe_bg = Resources.Load("Weapon/" + aName + "SnipeBg") as Texture;
		m_Weapon.Add(tWeapon);
	}

	private void AddItem(string aCn, string aEn, int aPrice, bool aIsCash, int aMaxCount)
	{
		ShopItem tItem = new ShopItem();
		tItem.Name = new string[]{ aCn, aEn };
		tItem.Price = aPrice;
		tItem.IsCash = aIsCash;
		tItem.MaxCount = aMaxCount;
		m_Item.Add(tItem);
		m_ItemCount.Add(0);
	}

	private bool Pay(int aPrice, bool aIsCash)
	{
		// The balance checked is the one the price is in. A shortfall returns false without
		// charging.
		if((aIsCash ? Cash : Money) < aPrice)
		{
			return false;
		}
		if(aIsCash)
		{
			Cash -= aPrice;
		}
		else
		{
			Money -= aPrice;
		}
		return true;
	}

	public List<HuntingAreaInfo> GetHuntingArea()
	{
		return m_HuntingArea;
	}

	public int EntryHuntingArea(HuntingAreaInfo aArea)
	{
		// The level is checked before paying: -2 means level too low, -1 means not enough funds, 0
		// means entered and charged.
		if(Level < aArea.Level)
		{
			return -2;
		}
		return Pay(aArea.Cost, aArea.IsCash) ? 0 : -1;
	}

	public int GetWeaponCount()
	{
		return m_Weapon.Count;
	}

	public Weapon GetWeapon(int aIndex)
	{
		return m_Weapon[aIndex];
	}

	public int BuyWeapon(Weapon aWeapon)
	{
		// An already owned weapon returns 0 without charging.
		if(!aWeapon.IsOwned)
		{
			if(!Pay(aWeapon.Price, aWeapon.IsCash))
			{
				return -1;
			}
			aWeapon.IsOwned = true;
		}
		return 0;
	}

	public void SetCurrentWeapon(int aIndex)
	{
		// Choosing a weapon the player does not own is ignored.
		if(m_Weapon[aIndex].IsOwned)
		{
			m_CurrentWeapon = aIndex;
		}
	}

	public int GetCurrentWeapon()
	{
		return m_CurrentWeapon;
	}

	public int GetItemTypeCount()
	{
		return m_Item.Count;
	}

	public ShopItem GetItem(int aIndex)
	{
		return m_Item[aIndex];
	}

	public int BuyItem(ShopItem aItem)
	{
		// The lookup uses the object itself, so aItem must be one returned by GetItem. Any other
		// object gives index -1, and the next line throws.
		int tIndex = m_Item.IndexOf(aItem);
		// -3 means the item is at its limit, -1 means not enough funds, 0 means bought.
		if(m_ItemCount[tIndex] >= aItem.MaxCount)
		{
			return -3;
		}
		if(!Pay(aItem.Price, aItem.IsCash))
		{
			return -1;
		}
		m_ItemCount[tIndex]++;
		return 0;
	}

	public int GetItemCount(int aIndex)
	{
		return m_ItemCount[aIndex];
	}

	public bool UseItem(int aIndex)
	{
		// Returns false and changes nothing when none are held.
		if(m_ItemCount[aIndex] <= 0)
		{
			return false;
		}
		m_ItemCount[aIndex]--;
		return true;
	}

	public void WriteData()
	{
		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("Cash", Cash);
		PlayerPrefs.SetInt("Level", Level);
		for(int i = 0; i < m_IsTeaching.Length; i++)
		{
			PlayerPrefs.SetInt("Teaching" + i, m_IsTeaching[i] ? 1 : 0);
		}
		for(int i = 0; i < m_HuntingArea.Count; i++)
		{
			PlayerPrefs.SetString("Area" + i, m_HuntingArea[i].ToString());
		}
		for(int i = 0; i < m_Weapon.Count; i++)
		{
			PlayerPrefs.SetInt("Weapon" + i, m_Weapon[i].IsOwned ? 1 : 0);
		}
		PlayerPrefs.SetInt("CurrentWeapon", m_CurrentWeapon);
		for(int i = 0; i < m_Item.Count; i++)
		{
			PlayerPrefs.SetInt("Item" + i, m_ItemCount[i]);
		}
		// Save flushes all the keys set above to storage.
		PlayerPrefs.Save();
	}
}

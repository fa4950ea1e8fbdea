/*
 * Keeps the player's purchases in PlayerPrefs: three special-item counts, coins, eight upgrade
 * levels, a damage flag and, when canUpgrade is set, an unlocked flag. Every change updates the
 * static fields and calls SaveValues. SaveValues writes each key and stores an MD5 of all values
 * joined with '*' plus the device identifier and platform prefix. The static constructor reads the
 * same keys in the same order. On platforms other than the two excluded, it resets progress if
 * neither the stored hash nor the first-launch hash matches. Gadget flags are kept apart as an
 * eight-character string with its own hash.
 */
using UnityEngine;
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

public class Upgrade : object
{
	static MD5    _md5Hash;
	static int[]  _values;

	static string GADGET_KEY = "gadget";

	static int    _coins;
	static int[]  _specCount;

	static string[] _specNames = new string[3] {"Airstrike","Untouchable","First_Aid"};
	static bool    _addDamage = false;
	static bool    _wasUnlocked = false;

	static Upgrade()
	{
		Debug.Log("constructor Upgrade");
		_md5Hash = MD5.Create();

		string input = string.Empty;

		_specCount = new int[3];
		for (int i=0;i<3;i++)
		{
			_specCount[i] = PlayerPrefs.GetInt("spec_"+i.ToString(),-1);
			input += _specCount[i].ToString()+"*";
		}

		_coins =PlayerPrefs.GetInt("coins",0);
		input += _coins.ToString()+"*";

		_values = new int[8];
		for (int i=0;i<8;i++)
		{
			UPGRADE_ENTITY index = (UPGRADE_ENTITY)i;
			_values[i] = PlayerPrefs.GetInt("upgrade_"+index.ToString(),-1);
			input += _values[i].ToString()+"*";
		}
		_addDamage = PlayerPrefs.GetInt("add_damage",0)>0;

		input += _addDamage.ToString()+"*";
		if (APvDZ_Platform.canUpgrade)
		{
			_wasUnlocked = PlayerPrefs.GetInt("was_unlocked",0) > 0;
			input += _wasUnlocked.ToString()+"*";
		}

		string hash = GetMd5Hash(input);
		if (APvDZ_Platform.current!=PLATFORM.AMAZON && APvDZ_Platform.current!=PLATFORM.IOS)
		{
			Debug.Log("Protection is present");
			if (hash != PlayerPrefs.GetString("hash","XXXXX"))
			{
				// With no saved keys the values read are -1 for specs and upgrades, 0 coins and
				// False flags, so this string matches a first launch and keeps a new player from
				// being reset.
				if (hash!=GetMd5Hash(APvDZ_Platform.canUpgrade?"-1*-1*-1*0*-1*-1*-1*-1*-1*-1*-1*-1*False*False*":"-1*-1*-1*0*-1*-1*-1*-1*-1*-1*-1*-1*False*"))
				{
					Debug.LogError("!!! HASH ERROR !!! Reset Progress.");
					Reset();
				}
			}
		}
	}

	public static string GetMd5Hash(string input)
	{
		string hash = string.Empty;

		// The device identifier and prefix are appended, so a hash made on one device or platform
		// does not match on another; the result is 32 lowercase hex characters.
		byte[] data = _md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input+SystemInfo.deviceUniqueIdentifier+APvDZ_Platform.prefix));
		for (int i = 0; i < data.Length; i++)
		{
			hash += data[i].ToString("x2");
		}
		return hash;
	}

	// Verify a hash against a string.
	public static bool VerifyMd5Hash(string input, string hash)
	{
		string hashOfInput = GetMd5Hash(input);
		
		StringComparer comparer = StringComparer.OrdinalIgnoreCase;
		
		if (0 == comparer.Compare(hashOfInput, hash))
		{
			return true;
		}
		return false;
	}

	static void SaveValues()
	{
		// Values must be appended in exactly the order and format the static constructor uses, or
		// the saved hash fails and progress is reset at the next launch.
		string input = string.Empty;

		for (int i=0;i<_specCount.Length;i++)
		{
			PlayerPrefs.SetInt("spec_"+i.ToString(),_specCount[i]);
			input += _specCount[i].ToString()+"*";
		}
		
		PlayerPrefs.SetInt("coins",_coins);
		input += _coins.ToString()+"*";

		for (int i=0;i<_values.Length;i++)
		{
			UPGRADE_ENTITY index = (UPGRADE_ENTITY)i;
			PlayerPrefs.SetInt("upgrade_"+index.ToString(),_values[i]);
			input += _values[i].ToString()+"*";
		}
		PlayerPrefs.SetInt("add_damage",_addDamage?1:0);
		input += _addDamage.ToString()+"*";
		if (APvDZ_Platform.canUpgrade)
		{
			PlayerPrefs.SetInt("was_unlocked",_wasUnlocked?1:0);
			input += _wasUnlocked.ToString()+"*";
		}

		string hash = GetMd5Hash(input);
		PlayerPrefs.SetString("hash",hash);
	}

	public static int GetValue(UPGRADE_ENTITY index)
	{
		return _values[(int)index];
	}
	
	public static void SetValue(UPGRADE_ENTITY index,int value)
	{
		_values[(int)index] = value;
		// Achievement progress counts the first seven upgrades at level 2 or higher, scaled by
		// six: three such upgrades report 50.
		int count = 0;
		for (int i = 0; i < 7; i++)
		{
			if(GetValue((UPGRADE_ENTITY)i) >= 2)
				count++;
		}
		APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.POLKAN, (float)(100 * count) / 6.0f);
		SaveValues();
	}

	//working with gadgets
	static private string _gadget {
		get {
			string result = new string('0', 8);			
			// Stored as eight '0'/'1' characters, a dash and their hash. Anything malformed or
			// failing the check reads as all zeros, and the zeros are written back.
			string[] parts = PlayerPrefs.GetString(GADGET_KEY,string.Empty).Split(new char[] {'-'});						
			if (parts.Length == 2 && 
				parts[0].Length == 8 && 
				VerifyMd5Hash(parts[0], parts[1]))
			{
				result = parts[0]; 
			}
			else
			{				
				PlayerPrefs.SetString(GADGET_KEY, result + "-" + GetMd5Hash(result));
			}
			return result;
		}
		set {
			PlayerPrefs.SetString(GADGET_KEY, value + "-" + GetMd5Hash(value));
		}
	}
	
	public static bool AllGadgetTaken()
	{
		// True only when the first seven flags are '1' and the eighth is '0'; the counters below
		// also look at the first seven only.
		return _gadget == (new string('1', 7) + '0');
	}
	
	public static int CountGadgetTaken()
	{	
		int result = 0;
		string gadget = _gadget;
		for(int i = 0; i < 7; i++)
		{
			if(gadget[i] == '1')
			{
				result++;
			}
		}
		return result;
	}
	
	public static int CountGadgetNotTaken()
	{
		int result = 0;
		string gadget = _gadget;
		for(int i = 0; i < 7; i++)
		{
			if(gadget[i] == '0')
			{
				result++;
			}
		}
		return result;
	}	
	
	public static bool IsGadget(UPGRADE_ENTITY type)
	{
		return _gadget[(int)type] == '1';
	}
	
	public static void TakeGadget(UPGRADE_ENTITY type)
	{
		// Rewrites the whole string with the character at the type's index set to '1'; the index
		// must be below 8.
		_gadget = _gadget.Remove((int)type, 1).Insert((int)type, "1");
	}

	public static int GetCoins()
	{
		return _coins;
	}

	public static void AddCoins(int value)
	{
		_coins += value;
		((InterfaceAPvDZ)InputManager.Interface).AfterUpgrade();
		SaveValues();
	}
	
	public static bool SpendCoins(int value)
	{
		// Fails without changing coins or saving when the price exceeds the balance.
		if(value > _coins)
			return false;
		_coins -= value;
		((InterfaceAPvDZ)InputManager.Interface).AfterUpgrade();
		SaveValues();
		return true;
	}

	public static int GetShopEnabledCount(int coins)
	{
		// Prices 0–5 map in pairs to specs 2, 1, 0 (i / 2 gives 0,0,1,1,2,2) and count only when
		// that spec's count is not negative; price 6 needs all three.
		int result = 0;
		//IF SPEC
		for(int i = 0; i < 6; i++)
			if(CONST.PRICE_SPEC[i] <= coins && GetSpec(2 - i / 2) >= 0)
				result++;
		if(CONST.PRICE_SPEC[6] <= coins && 
			GetSpec(0) >= 0 && 
			GetSpec(1) >= 0 && 
			GetSpec(2) >= 0)
			result++;
		
		//IF PLANT
		for(int i = 0; i < 7; i++)
		{
			int upgradeLevel = GetValue((UPGRADE_ENTITY)i);
			// Only levels 0 and 1 have a next purchase. The price table holds eight entries per
			// level, so entity 3 at level 1 reads index 11.
			if(upgradeLevel >= 0 && upgradeLevel < 2 && CONST.PRICE_PLANT[upgradeLevel * 8 + i] <= coins)
				result++;
		}
		return result;
	}

	public static int GetSpec(int id)
	{
		return _specCount[id];
	}

	public static void AddSpec(int id,int value)
	{
		_specCount[id] = GetSpec(id);
		_specCount[id]+=value;
		SaveValues();
	}

	public static bool UseSpec(int id)
	{
		// When UseExtra returns true the stored count is untouched; otherwise one stored item is
		// consumed, saved and logged. Either way play resumes if paused and button 2 - id gets its
		// lock time.
		if (!SpecialButton.UseExtra(id))
		{
		_specCount[id] = GetSpec(id);

		if (_specCount[id]<=0)
			return false; //Не должно случиться никогда
		_specCount[id]--;
		SaveValues();
		FlurryBinding.LogEvent("Use_loc"+(GameLogic.curentLocationNumber+1).ToString()+"_Bonus_"+_specNames[id]);
		}
		if (GameLogic.isPause)
		{
			GameLogic.UnPause();
			((InterfaceAPvDZ)InputManager.Interface).specHint[id].SetVisible(false);
		}
		((InterfaceAPvDZ)InputManager.Interface).specButton[2-id].SetLockTime();
		return true;
	}

	public static void Reset()
	{
		// Resets to zero rather than the -1 first-launch values, then saves so the hash matches
		// again.
		for (int i=0;i<3;i++)
		{
			_specCount[i]=0;
		}
		_coins = 0;
		for (int i=0;i<8;i++)
		{
			_values[i] = 0;
		}
		_addDamage = false;
		_wasUnlocked = false;
		SaveValues();
	}

	public static bool IsAddDamage()
	{
		return _addDamage;
	}

	public static void AddDamage()
	{
		_addDamage = true;
		SaveValues();
	}

	public static bool WasUnlocked()
	{
		return _wasUnlocked;
	}

	public static void Unlock()
	{
		_wasUnlocked = true;
		// Also sets the current location to 0 and level to 7 when GetLevelPoints(0, 6) is
		// positive.
		if(APvDZ_Progress.GetLevelPoints(0, 6) > 0)
		{
			GameLogic.curentLocationNumber = 0;
			GameLogic.curentLevelNumber = 7;
		}
		SaveValues();
	}
}

/*
 * Holds the level text assets for three locations, plus secret level assets indexed by level
 * number. It also stores a three-character secret state, one per location, in PlayerPrefs together
 * with an MD5 hash that is checked on every read. The static helpers read or set the character for
 * GameLogic.curentLocationNumber. The checks also need a secret asset at curentLevelNumber.
 */
using UnityEngine;

public class AllLevels : MonoBehaviour
{
	private static AllLevels _this;
	void Awake()
	{
		_this = this;
	}

	/// <summary>
	/// Index 0 to 2 selects a location's levels; any other index returns null.
	/// </summary>
	public TextAsset[] this[int index]
	{
		get
		{
			if(_this == null) _this = this;

			TextAsset[] levels = null;

			switch(index)
			{
				case 0: levels = location1; break;
				case 1: levels = location2; break;
				case 2: levels = location3; break;
			}

			return levels;
		}
	}
	
	public TextAsset[] location1;
	public TextAsset[] location2;
	public TextAsset[] location3;

	public TextAsset[] secret_location1 = new TextAsset[15];
	public TextAsset[] secret_location2 = new TextAsset[15];
	public TextAsset[] secret_location3 = new TextAsset[15];

	public TextAsset[][] secret
	{
		get
		{
			if(_this == null) _this = this;

			// Builds a new outer array on every access; the inner arrays are the fields
			// themselves.
			return new TextAsset[][]{ secret_location1, secret_location2, secret_location3 };
		}
	}

	/*	00	- secret not found
		10 	- secret found
		20	- secret bought
		30	- secret won
	*/

	private static string SECRET_KEY = "Secret";
	private static string _secret
	{
		get
		{
			// The default state is '0' for all three locations.
			string res = new string('0', 3);

			string[] secretCode = PlayerPrefs.GetString(SECRET_KEY, string.Empty).Split('-');
			// The value is stored as the state, a dash, then its hash. A missing entry, a wrong
			// part count or a failed hash check falls back to "000" and writes that back, so a
			// read can overwrite saved data.
			if (secretCode.Length == 2 && Upgrade.VerifyMd5Hash(secretCode[0], secretCode[1]))
			{
				res = secretCode[0];
			}
			else
			{
				PlayerPrefs.SetString(SECRET_KEY, res + "-" + Upgrade.GetMd5Hash(res));
			}
			
			return res;
		}
		set
		{
			PlayerPrefs.SetString(SECRET_KEY, value + "-" + Upgrade.GetMd5Hash(value));
		}
	}

	/// <summary>
	/// Every location in state '1' goes back to '0'; all other states are kept.
	/// </summary>
	public static void ResetSecret() { _secret = _secret.Replace('1', '0'); }
	public static void ResetSecret(int index)
	{
		if(_secret[index] == '1') _secret = _secret.Remove(index, 1).Insert(index, "0");
	}

	/// <summary>
	/// Each read of _secret parses and checks PlayerPrefs again; this line reads the string,
	/// changes the current location's character and writes it back.
	/// </summary>
	public static void CloseSecret() { _secret = _secret.Remove(GameLogic.curentLocationNumber, 1).Insert(GameLogic.curentLocationNumber, "1"); }
	public static void BuySecret() { _secret = _secret.Remove(GameLogic.curentLocationNumber, 1).Insert(GameLogic.curentLocationNumber, "2"); }
	public static void BuySecret(int index)
	{
		// A won secret ('3') is never downgraded to bought.
		if(_secret[index] != '3') _secret = _secret.Remove(index, 1).Insert(index, "2");
	}

	public static bool WasBoughtSecret()
	{
		if(_this.secret[GameLogic.curentLocationNumber][GameLogic.curentLevelNumber] == null)
			return false;

		// On Steam, an untouched '0' also counts as bought.
		return _secret[GameLogic.curentLocationNumber] == '2' || (APvDZ_Platform.current == PLATFORM.STEAM && _secret[GameLogic.curentLocationNumber] == '0');
	}

	public static bool MustPlaySecret()
	{
		if(_this.secret[GameLogic.curentLocationNumber][GameLogic.curentLevelNumber] == null) return false;
		// True for states '0' and '2'.
		return _secret[GameLogic.curentLocationNumber] != '3' && _secret[GameLogic.curentLocationNumber] != '1';
	}

	public static void WinSecret() { _secret = _secret.Remove(GameLogic.curentLocationNumber, 1).Insert(GameLogic.curentLocationNumber, "3"); }
	public static bool WasWinSecret()
	{
		if(_this.secret[GameLogic.curentLocationNumber][GameLogic.curentLevelNumber] == null)
			return false;

		return _secret[GameLogic.curentLocationNumber] == '3';
	}
}

/*
 * Holds per-level spawn weights for nine bonus kinds, spawn time bounds and coin counters, read
 * from and written to one space-separated line of text. The string constructor and ToString use
 * the same fourteen-field order. The indexer maps the nine weights to the integers -1..7.
 * Normalize rescales the weights in two groups: aerobomb on its own against the grand total, and
 * the other eight among themselves. Counts and times never take part in Normalize or in total.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class BonusChanses
{
	public float 	aerobomb = 0;		// вероятность появления аэробомбы
	public float 	reload = 0;			// вероятность появления голубой банки
	public float 	health = 0;			// вероятность появления здоровья
	public float 	froze = 0;			// вероятность появления заморозки
	public float 	slow = 0;			// вероятность появления замедления
	public float 	coinSilver = 0;		// вероятность появления серебрянной монетки
	public float 	coinGold = 0;		// вероятность появления золотой монетки
	public float 	minTime = 0;		// время появления бонусов (min)
	public float 	maxTime = 0;		// время появления бонусов (max)
	public int 		totalCount = 0;		// суммарное количество бонусов
	public int		coinSilverCount	= 0; // текущее количество серебрянных монет
	public int		coinGoldCount = 0;	// текущее количество золотых монет
	public float	poision = 0;		// отравление
	public float	earthquake = 0;		// землетрясение
	
	public BonusChanses() : this(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0, 0, 0.0f, 0.0f)
	{
	}
	
	public BonusChanses(float aerobomb, float reload, float health, float froze, float slow, float coinSilver, float coinGold,
		float minTime, float maxTime, int totalCount, int coinSilverCount, int coinGoldCount, float poision, float earthquake)
	{
		this.aerobomb = aerobomb;
		this.reload = reload;
		this.health = health;
		this.froze = froze;
		this.slow = slow;
		this.coinSilver = coinSilver;
		this.coinGold = coinGold;
		this.minTime = minTime;
		this.maxTime = maxTime;
		this.totalCount = totalCount;
		this.coinSilverCount = coinSilverCount;
		this.coinGoldCount = coinGoldCount;
		this.poision = poision;
		this.earthquake = earthquake;
	}
	
	/// <summary>
	/// Copies field by field through the full constructor; every field is an int or a float, so the
	/// new object shares no state with the source.
	/// </summary>
	public BonusChanses(BonusChanses bonusChanses) : 
		this(bonusChanses.aerobomb, bonusChanses.reload, bonusChanses.health, bonusChanses.froze, bonusChanses.slow,
			bonusChanses.coinSilver, bonusChanses.coinGold, bonusChanses.minTime, bonusChanses.maxTime, bonusChanses.totalCount,
			bonusChanses.coinSilverCount, bonusChanses.coinGoldCount, bonusChanses.poision, bonusChanses.earthquake)
	{
	}
	
	public BonusChanses(string data)
	{
		// ToCharArray on "//" gives two '/' characters, so the text is cut at the first single '/'
		// and only what comes before it is kept. The rest is split on single spaces, so fields
		// must be separated by exactly one space. Split always returns at least one element, so
		// field 0 must be present.
		string[] s = data.Split ("//".ToCharArray ()) [0].Split (" ".ToCharArray ());
		if (s.Length > 0)
			aerobomb = float.Parse (s [0], CultureInfo.InvariantCulture);
		else
			aerobomb = 0.0f;
		// Missing trailing fields default to zero, so a line like "0.5 1" sets only aerobomb and
		// reload.
		if (s.Length > 1)
			reload = float.Parse (s [1], CultureInfo.InvariantCulture);
		else
			reload = 0.0f;
		if (s.Length > 2)
			health = float.Parse (s [2], CultureInfo.InvariantCulture);
		else
			health = 0.0f;
		if (s.Length > 3)
			froze = float.Parse (s [3], CultureInfo.InvariantCulture);
		else
			froze = 0.0f;
		if (s.Length > 4)
			slow = float.Parse (s [4], CultureInfo.InvariantCulture);
		else
			slow = 0.0f;
		if (s.Length > 5)
			coinSilver = float.Parse (s [5], CultureInfo.InvariantCulture);
		else
			coinSilver = 0.0f;
		if (s.Length > 6)
			coinGold = float.Parse (s [6], CultureInfo.InvariantCulture);
		else
			coinGold = 0.0f;
		if (s.Length > 7)
			minTime = float.Parse (s [7], CultureInfo.InvariantCulture);
		else
			minTime = 0.0f;
		if (s.Length > 8)
			maxTime = float.Parse (s [8], CultureInfo.InvariantCulture);
		else
			maxTime = 0.0f;
		// The three counts go through int.Parse without a culture argument, while the floats use
		// the invariant culture.
		if (s.Length > 9)
			totalCount = int.Parse (s [9]);
		else
			totalCount = 0;
		if (s.Length > 10)
			coinSilverCount = int.Parse (s [10]);
		else
			coinSilverCount = 0;
		if (s.Length > 11)
			coinGoldCount = int.Parse (s [11]);
		else
			coinGoldCount = 0;
		if (s.Length > 12)
			poision = float.Parse (s [12], CultureInfo.InvariantCulture);
		else
			poision = 0.0f;
		if (s.Length > 13)
			earthquake = float.Parse (s [13], CultureInfo.InvariantCulture);
		else
			earthquake = 0.0f;
	}
	
	public override string ToString()
	{
		// Writes the fourteen fields in the string constructor's read order, with one space
		// between fields and none at the end.
		string s = string.Empty;
		s += aerobomb.ToString () + " ";
		s += reload.ToString () + " ";
		s += health.ToString () + " ";
		s += froze.ToString () + " ";
		s += slow.ToString () + " ";
		s += coinSilver.ToString () + " ";
		s += coinGold.ToString () + " ";
		s += minTime.ToString () + " ";
		s += maxTime.ToString () + " ";
		s += totalCount.ToString () + " ";
		s += coinSilverCount.ToString () + " ";
		s += coinGoldCount.ToString () + " ";
		s += poision.ToString () + " ";
		s += earthquake.ToString ();
		return s;
	}
	
	public void Normalize()
	{
		// sum covers the eight non-aerobomb weights and is taken before any field changes, so
		// aerobomb's divisor uses its original value. Example: aerobomb 1, reload 1, health 2
		// gives sum 3, so aerobomb becomes 1/4 = 0.25, reload 1/3 and health 2/3.
		float sum = 0.0f;
		sum += reload;
		sum += health;
		sum += froze;
		sum += slow;
		sum += coinSilver;
		sum += coinGold;
		sum += poision;
		sum += earthquake;
		
		if ((sum + aerobomb) > 0.0f)
			aerobomb /= (sum + aerobomb);
		else
			aerobomb = 0.0f;
		
		// A sum of zero or less sets all eight to zero instead of dividing, which also avoids
		// dividing by zero.
		if (sum > 0.0f)
		{	
			reload 		/= sum;
			health 		/= sum;
			froze 		/= sum;
			slow 		/= sum;
			coinSilver 	/= sum;
			coinGold 	/= sum;
			poision		/= sum;
			earthquake	/= sum;
		}
		else
		{
			reload 		= 0.0f;
			health 		= 0.0f;
			froze 		= 0.0f;
			slow 		= 0.0f;
			coinSilver 	= 0.0f;
			coinGold 	= 0.0f;
			poision		= 0.0f;
			earthquake	= 0.0f;
		}
	}
	
	public float total
	{
		get
		{
			// Adds all nine weights. After Normalize with a positive sum, this is aerobomb's share
			// plus 1, e.g. 1.25 in the example above.
			float sum = 0.0f;
			sum += reload;
			sum += health;
			sum += froze;
			sum += slow;
			sum += coinSilver;
			sum += coinGold;
			sum += poision;
			sum += earthquake;
			sum += aerobomb;
			return sum;
		}	
	}
	
	public float this[int index]
  	{
		get
    	{
			// Index -1 is aerobomb and 0..7 follow the order used in Normalize; any other index
			// reads 0.
			float ret = 0.0f;
			switch (index) 
			{
			case -1: ret = aerobomb; break;
			case 0: 
				ret = reload; break;
			case 1:
				ret = health; break;
			case 2:
				ret = froze; break;
			case 3:
				ret = slow; break;
			case 4:
				ret = coinSilver; break;
			case 5:
				ret = coinGold; break;
			case 6:
				ret = poision; break;
			case 7:
				ret = earthquake; break;
			}
			return ret;
		}
		set
	    {
			// Setting an index outside -1..7 changes nothing.
			switch (index) 
			{
			case -1:  
				aerobomb = value; break;
			case 0: 
				reload = value; break;
			case 1:
				health = value; break;
			case 2:
				froze = value; break;
			case 3:
				slow = value; break;
			case 4:
				coinSilver = value; break;
			case 5:
				coinGold = value; break;
			case 6:
				poision = value; break;
			case 7:
				earthquake = value; break;
			}
		}
	}
}

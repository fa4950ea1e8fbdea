/*
 * Holds a frog spawn time range and a frog count, parsed from or written as three space-separated
 * fields in the order min time, max time, count.
 */
using System;
using System.Globalization;
public class FrogParameter
{
	public float	frogMinTime;	// время появления лягушки (min)
	public float	frogMaxTime;	// время появления лягушки (max)
	public int		frogCount;		// количество лягушек
	
	public FrogParameter() : this(0.0f, 0.0f, 0)
	{
	}
	
	public FrogParameter (float frogMinTime, float frogMaxTime, int frogCount)
	{
		this.frogMinTime = frogMinTime;
		this.frogMaxTime = frogMaxTime;
		this.frogCount = frogCount;
	}
	
	public FrogParameter(string data)
	{
		// Text from the first '/' onward is dropped, and absent trailing fields stay zero, so "2.5
		// 4" gives a count of 0.
		string[] s = data.Split ("//".ToCharArray()) [0].Split(" ".ToCharArray());
		frogMinTime = s.Length > 0 ? float.Parse(s[0], CultureInfo.InvariantCulture) : 0.0f;
		frogMaxTime = s.Length > 1 ? float.Parse(s[1], CultureInfo.InvariantCulture) : 0.0f;
		frogCount = s.Length > 2 ? int.Parse(s[2]) : 0;
	}
	
	public override string ToString()
	{
		string s = string.Empty;
		s += frogMinTime.ToString () + " ";
		s += frogMaxTime.ToString () + " ";
		s += frogCount.ToString ();
		return s;
	}
}

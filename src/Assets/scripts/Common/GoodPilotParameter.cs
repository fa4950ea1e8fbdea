/*
 * Holds two min/max time ranges, one for the pilot and one for the baron, as four floats. They are
 * read from and written to a single space-separated line in the order pilotMin, pilotMax,
 * baronMin, baronMax.
 */
using System;
using System.Globalization;
public class GoodPilotParameter
{
	public float 	pilotMinTime;
	public float	pilotMaxTime;
	public float	baronMinTime;
	public float	baronMaxTime;
	
	public GoodPilotParameter() : this (0.0f, 0.0f, 0.0f, 0.0f)
	{
	}
	
	public GoodPilotParameter(float pilotMinTime, float pilotMaxTime, float baronMinTime, float baronMaxTime)
	{
		this.pilotMinTime = pilotMinTime;
		this.pilotMaxTime = pilotMaxTime;
		this.baronMinTime = baronMinTime;
		this.baronMaxTime = baronMaxTime;
	}
	
	public GoodPilotParameter(string data)
	{
		// Floats are parsed with the invariant culture, so '.' is the decimal separator. Text from
		// the first '/' onward is ignored, and missing fields become 0.
		string[] s = data.Split ("//".ToCharArray()) [0].Split(" ".ToCharArray());
		pilotMinTime = s.Length > 0 ? float.Parse(s[0], CultureInfo.InvariantCulture) : 0.0f;
		pilotMaxTime = s.Length > 1 ? float.Parse(s[1], CultureInfo.InvariantCulture) : 0.0f;
		baronMinTime = s.Length > 2 ? float.Parse(s[2], CultureInfo.InvariantCulture) : 0.0f;
		baronMaxTime = s.Length > 3 ? float.Parse(s[3], CultureInfo.InvariantCulture) : 0.0f;
	}
	
	public override string ToString()
	{
		string s = string.Empty;
		s += pilotMinTime.ToString () + " ";
		s += pilotMaxTime.ToString () + " ";
		s += baronMinTime.ToString () + " ";
		s += baronMaxTime.ToString();
		return s;
	}
}

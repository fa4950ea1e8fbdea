/*
 * Stores a paratrooper count clamped to 1..6 and an infantry chance clamped to 0..1, parsed from
 * or written to a space-separated line. Both the value constructor and the string constructor
 * clamp. Fields missing from the string fall back to the parameterless defaults of 1 and 1.0.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class DescentParameter
{
	public int 		count;						// количество десантников
	public float	infantryChanse; 			// вероятность пехоты
	
	public DescentParameter () : this (1, 1.0f)
	{
		
	}
	
	public DescentParameter (int count, float infantryChanse)
	{
		this.count = Mathf.Clamp (count, 1, 6);
		this.infantryChanse = Mathf.Clamp (infantryChanse, 0.0f, 1.0f); 
	}
	
	public DescentParameter (string data)
	{
		string[] s = data.Split ("//".ToCharArray ()) [0].Split (" ".ToCharArray ());
		count = s.Length > 0 ? Mathf.Clamp (int.Parse (s [0]), 1, 6) : 1;
		infantryChanse = s.Length > 1 ? Mathf.Clamp (float.Parse (s [1], CultureInfo.InvariantCulture), 0.0f, 1.0f) : 1.0f;
	}
	
	public override string ToString ()
	{
		string s = string.Empty;
		s += count.ToString () + " ";
		s += infantryChanse.ToString ();
		return s;
	}

}

/*
 * Holds a move speed and a wick time range, read from or written to a space-separated line in that
 * order.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class KamikazeParameter
{
	public float moveSpeed;
	public float wickTimeMin;
	public float wickTimeMax;
	
	public KamikazeParameter() : this (0.7f, 5.0f, 20.0f)
	{
	}
	
	public KamikazeParameter(float moveSpeed, float wickTimeMin, float wickTimeMax)
	{
		this.moveSpeed = moveSpeed;
		this.wickTimeMin = wickTimeMin;
		this.wickTimeMax = wickTimeMax;
	}
	
	public KamikazeParameter(string data)
	{
		string[] s = data.Split ("//".ToCharArray()) [0].Split(" ".ToCharArray());
		// The fallbacks 0.7, 5 and 20 repeat the parameterless constructor's defaults, so a
		// shortened line gets the same values; change both places together.
		moveSpeed = s.Length > 0 ? float.Parse (s [0], CultureInfo.InvariantCulture) : 0.7f;
		wickTimeMin = s.Length > 1 ? float.Parse (s [1], CultureInfo.InvariantCulture) : 5.0f;
		wickTimeMax = s.Length > 2 ? float.Parse (s [2], CultureInfo.InvariantCulture) : 20.0f;		
	}
	
	public override string ToString()
	{
		string s = string.Empty;
		s += moveSpeed.ToString () + " ";
		s += wickTimeMin.ToString () + " ";
		s += wickTimeMax.ToString ();
		return s;
	}

}

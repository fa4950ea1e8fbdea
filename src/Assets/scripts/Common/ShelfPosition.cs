/*
 * Holds an integer x, y and width, read from or written to one line of three space-separated
 * integers. Missing trailing fields become 0, and text from the first '/' onward is ignored.
 */
using System;
[Serializable]
public class ShelfPosition
{
	public int x;		// позиция установки на шлейфе
	public int y;		// позиция установки на шлейфе
	public int width;	// ширина
	
	public ShelfPosition() : this(0, 0, 0)
	{
	}
	
	public ShelfPosition (int x, int y, int width)
	{
		this.x = x;
		this.y = y;
		this.width = width;
	}
	
	public ShelfPosition (string data)
	{
		string[] s = data.Split ("//".ToCharArray()) [0].Split(" ".ToCharArray());
		x = s.Length > 0 ? int.Parse (s [0]) : 0;
		y = s.Length > 1 ? int.Parse (s [1]) : 0;
		width = s.Length > 2 ? int.Parse (s [2]) : 0;
	}
	
	public override string ToString()
	{
		string s = string.Empty;
		s += x.ToString () + " ";
		s += y.ToString () + " ";
		s += width.ToString ();
		return s;
	}
}

/*
 * Holds glyph data for a bitmap font: IF_Replace maps a character to a replacement string, and
 * IF_Char stores a glyph's texture rect, draw offset and advance, with every shorter constructor
 * chaining into the full one.
 */
using System;
using UnityEngine;

[Serializable]
public struct IF_Replace
{
	public char from;
	public string to;
	
	public IF_Replace(char from, string to)
	{
		this.from = from;
		this.to = to;
	}
}

public class IF_Char
{
	public char symbol;
	public int chr;
	public Rect textureRect;
	public Vector2 offset;
	public float xAdvance;
	public bool isDiacritic;
	
	public IF_Char() : this('\0', 0, 0, 0, 0, 0, 0, 0, 0, false){}
	
	public IF_Char(char symbol, int chr, int x, int y, int width, int height) :
		this(symbol, chr, x, y, width, height, 0, 0, 0, false)
	{}
	
	public IF_Char(char symbol, int chr, int x, int y, int width, int height, int dx, int dy, int dw) :
		this(symbol, chr, x, y, width, height, dx, dy, dw, false)
	{}
	
	/// <summary>
	/// Advance is the width plus both extra spacings; e.g. width 10, dx 1 and dw 2 give 13.
	/// </summary>
	public IF_Char(char symbol, int chr, int x, int y, int width, int height, int dx, int dy, int dw, bool isDiacritic) :
		this(symbol, chr, new Rect(x, y, width, height), new Vector2(dx, dy), width + dx + dw, isDiacritic)
	{}
	
	/// <summary>
	/// Scales by 1/8 after trimming 4 from each side, e.g. x 0 and w 40 give x 0.5 and width 4; chr
	/// is set to symbol.
	/// </summary>
	public IF_Char(char symbol, int width, int x, int y, int w, int h, int ox, int oy) :
		this(symbol, symbol, new Rect(0.125f * (x + 4), 0.125f * (y + 4), 0.125f * (w - 8), 0.125f * (h - 8)), new Vector2(0.125f * ox, 0.125f * (-h + oy - 8)), 0.125f * (width - 8), false)
	{}
	
	public IF_Char(char symbol, int chr, Rect textureRect, Vector2 offset, float xAdvance, bool isDiacritic)
	{
		this.symbol = symbol;
		this.chr = chr;
		this.textureRect = textureRect;
		this.offset = offset;
		this.xAdvance = xAdvance;
		this.isDiacritic = isDiacritic;
	}
}

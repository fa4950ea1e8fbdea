using UnityEngine;

public class IF_Char_asia: IF_Char {
	public static float LINE_HEIGHT = 10f;
	public static float LINE_OFFSET = 9f;
	
	// The Asian font's art is a blank placeholder: one full-width cell (the fallback) and one half-width cell for ASCII
	public static IF_Char[] _table = new IF_Char[] {
		new IF_Char((char)0, 80, 0, 0, 72, 72, 0, 80),
		new IF_Char((char)33, 48, 0, 0, 40, 72, 0, 80)
	};
	
	public static IF_Char GetItem (char symbol) {
		if (symbol >= _table[1].symbol && symbol < 127) return _table[1];
		return _table[0];
	}
	
	// the ideographic space splits words as a plain space does
	public static string Replace (string value) {
		return value.Replace((char)12288, ' ');
	}
}

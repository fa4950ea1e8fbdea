using UnityEngine;

public class IF_Char_asia: IF_Char {
	public static float LINE_HEIGHT = 10f;
	public static float LINE_OFFSET = 9f;
	
	// Full-width forms drawn as their plain ones
	private static IF_Replace[] _replaceTable = new IF_Replace[] {
		new IF_Replace((char)12288, " ")//12288=ideographic space, splits words
	};
	// The Asian font's art is a blank placeholder: one full-width cell (the fallback) and one half-width cell for ASCII
	public static IF_Char[] _table = new IF_Char[] {
		new IF_Char((char)0, 80, 0, 0, 72, 72, 0, 80),
		new IF_Char((char)33, 48, 0, 0, 40, 72, 0, 80)
	};
	
	public static IF_Char GetItem (char symbol) {
		if (symbol >= _table[1].symbol && symbol < 127) return _table[1];
		return _table[0];
	}
	
	public static string Replace (string value) {
		string result = string.Empty;
		
		foreach (char ch in value) {
			result += ReplaceChar(ch);
		}
		return result;
	}
	
	private static string ReplaceChar (char ch) {
		int minID = 0;
		int maxID = _replaceTable.Length - 1;
		
		for (;;) {
			// Select query to search position
			int queryID = (minID + maxID)/2;
			
			int value = ch - _replaceTable[queryID].from;
			// Select direction to search
			if (value > 0) minID = queryID+1;
			else if (value < 0) maxID = queryID-1;
			else return _replaceTable[queryID].to;
			
			if (minID > maxID) return ch.ToString();
		}
	}
}

/*
 * Converts text into glyph rows for the larger of two character sets. Replace sends each character
 * through ReplaceChar, which binary-searches the sorted _replaceTable and returns either the
 * substitute string or the character unchanged. GetItem binary-searches _table for one character's
 * row and returns the code-0 row when no row matches. Both searches work only while their tables
 * stay in ascending code order. Apart from the two public line metrics, everything is static data
 * that the methods only read.
 */
using UnityEngine;

/// <summary>
/// Every member is static, so all callers share one copy of both tables and both metrics, and no
/// inherited instance state is read or written here.
/// </summary>
public class IF_Char_big: IF_Char {
	/// <summary>
	/// The line metrics for this set are 20 and 17, against 16 and 13 in the small set. They are
	/// public, static and not readonly, so any code can reassign them for every user of this class
	/// at once.
	/// </summary>
	public static float LINE_HEIGHT = 20f;
	public static float LINE_OFFSET = 17f;
	
	// Match ascii code to letter-sprite
	private static IF_Replace[] _replaceTable = new IF_Replace[] {
		new IF_Replace((char)105, "i\u0307"),
		new IF_Replace((char)192, "À"),//192=À
		new IF_Replace((char)193, "Á"),//193=Á
		new IF_Replace((char)194, "Â"), //194=Â
		new IF_Replace((char)195, "Ã"), //195=Ã
		new IF_Replace((char)196, "Ä"), //196=Ä
		new IF_Replace((char)200, "È"), //200=È
		new IF_Replace((char)201, "É"), //201=É
		new IF_Replace((char)202, "Ê"), //202=Ê
		new IF_Replace((char)203, "Ë"), //203=Ë
		new IF_Replace((char)204, "Ì"), //204=Ì
		new IF_Replace((char)205, "Í"), //205=Í
		new IF_Replace((char)206, "Î"), //206=Î
		new IF_Replace((char)207, "Ï"), //207=Ï
		new IF_Replace((char)209, "Ñ"), //209=Ñ
		new IF_Replace((char)210, "Ò"), //210=Ò
		new IF_Replace((char)211, "Ó"), //211=Ó
		new IF_Replace((char)212, "Ô"), //212=Ô
		new IF_Replace((char)213, "Õ"), //213=Õ
		new IF_Replace((char)214, "Ö"), //214=Ö
		new IF_Replace((char)217, "Ù"), //217=Ù
		new IF_Replace((char)218, "Ú"), //218=Ú
		new IF_Replace((char)219, "Û"), //219=Û
		new IF_Replace((char)220, "Ü"), //220=Ü
		new IF_Replace((char)221, "Ý"), //221=Ý
		new IF_Replace((char)224, "à"), //224=à
		new IF_Replace((char)225, "á"), //225=á
		new IF_Replace((char)226, "â"), //226=â
		new IF_Replace((char)227, "ã"), //227=ã
		new IF_Replace((char)228, "ä"), //228=ä
		new IF_Replace((char)232, "è"), //232=è
		new IF_Replace((char)233, "é"), //233=é
		new IF_Replace((char)234, "ê"), //234=ê
		new IF_Replace((char)235, "ë"), //235=ë
		new IF_Replace((char)236, "ì"), //236=ì
		new IF_Replace((char)237, "í"), //237=í
		new IF_Replace((char)238, "î"), //238=î 
		new IF_Replace((char)239, "ï"), //239=ï
		new IF_Replace((char)241, "ñ"), //241=ñ
		new IF_Replace((char)242, "ò"), //242=ò
		new IF_Replace((char)243, "ó"), //243=ó
		new IF_Replace((char)244, "ô"), //244=ô
		new IF_Replace((char)245, "õ"), //245=õ
		new IF_Replace((char)246, "ö"), //246=ö
		new IF_Replace((char)249, "ù"), //249=ù
		new IF_Replace((char)250, "ú"), //250=ú
		new IF_Replace((char)251, "û"), //251=û
		new IF_Replace((char)252, "ü"), //252=ü
		new IF_Replace((char)253, "ý"), //253=ý
		new IF_Replace((char)255, "ÿ"), //255=ÿ
		new IF_Replace((char)352, "Š"), //352=Š
		new IF_Replace((char)353, "š"), //353=š
		new IF_Replace((char)376, "Ÿ"), //376=Ÿ
		
		new IF_Replace((char)1025, "Ë"),//1025=Ё-Ë
		
		new IF_Replace((char)1040, "A"),//1040=А-A
		new IF_Replace((char)1042, "B"),//1042=В-B
		new IF_Replace((char)1045, "E"),//1045=Е-E
		new IF_Replace((char)1049, "Й"),//1049=Й
		new IF_Replace((char)1050, "K"),//1050=K
		new IF_Replace((char)1052, "M"),
		new IF_Replace((char)1053, "H"),
		new IF_Replace((char)1054, "O"),
		new IF_Replace((char)1056, "P"),
		new IF_Replace((char)1057, "C"),
		new IF_Replace((char)1058, "T"),
		new IF_Replace((char)1059, "Y"),
		new IF_Replace((char)1061, "X"),
		new IF_Replace((char)1072, "a"),//1072=а-a
		new IF_Replace((char)1077, "e"),//1077=е-e
		new IF_Replace((char)1081, "й"),//1081=й
		new IF_Replace((char)1086, "o"),
		new IF_Replace((char)1088, "p"),
		new IF_Replace((char)1089, "c"),
		new IF_Replace((char)1091, "y"),
		new IF_Replace((char)1093, "x"),
		new IF_Replace((char)1105, "ë"),
		new IF_Replace((char)8211, "-")//8211=–;0x2013=–, \u2013
	};
	/// <summary>
	/// Has 144 rows in ascending order of their first argument, from 0 up to 9773, and GetItem
	/// depends on that order. A row inserted out of place can make the search skip a code that is
	/// present and return the fallback instead. Row 0, with code 0, is that fallback. The rows for
	/// 768 to 780 are Unicode combining diacritical marks, and they are the only rows that pass a
	/// trailing true. This set has a row for 775, which the i substitution produces, but no row for
	/// 8217.
	/// </summary>
	public static IF_Char[] _table = new IF_Char[] {
		new IF_Char((char)0, 0, 10, 0, 256, 10),
		new IF_Char((char)33, 33, 25, 53, 6, 14),
		new IF_Char((char)34, 34, 115, 112, 7, 6, 0, 7),
		new IF_Char((char)36, 36, 73, 52, 9, 15),
		new IF_Char((char)37, 37, 206, 111, 15, 14),
		new IF_Char((char)38, 38, 239, 111, 13, 14),
		new IF_Char((char)39, 39, 110, 112, 4, 6, 0, 7),
		new IF_Char((char)40, 40, 158, 51, 8, 18, 0, -2),
		new IF_Char((char)41, 41, 167, 51, 8, 18, 0, -2),
		new IF_Char((char)43, 43, 176, 55, 11, 11, 0, 1),
		new IF_Char((char)44, 44, 242, 61, 7, 9, 0, -3),
		new IF_Char((char)45, 45, 188, 58, 7, 5, 0, 3),
		new IF_Char((char)46, 46, 188, 51, 6, 6),
		new IF_Char((char)47, 47, 93, 53, 9, 14, 0, -1),
		new IF_Char((char)48, 48, 13, 53, 11, 14),
		new IF_Char((char)49, 49, 156, 35, 9, 14),
		new IF_Char((char)50, 50, 166, 35, 11, 14),
		new IF_Char((char)51, 51, 178, 35, 11, 14),
		new IF_Char((char)52, 52, 190, 35, 12, 14),
		new IF_Char((char)53, 53, 203, 35, 11, 14),
		new IF_Char((char)54, 54, 215, 35, 11, 14),
		new IF_Char((char)55, 55, 227, 35, 11, 14),
		new IF_Char((char)56, 56, 239, 35, 11, 14),
		new IF_Char((char)57, 57, 1, 53, 11, 14),
		new IF_Char((char)58, 58, 114, 56, 6, 11),
		new IF_Char((char)59, 59, 234, 56, 7, 14, 0, -3),
		new IF_Char((char)63, 63, 32, 53, 10, 14),
		new IF_Char((char)64, 64, 43, 53, 14, 14),
		new IF_Char((char)65, 65, 1, 1, 14, 14),
		new IF_Char((char)66, 66, 29, 1, 12, 14),
		new IF_Char((char)67, 67, 220, 1, 11, 14),
		new IF_Char((char)68, 68, 212, 18, 13, 14),
		new IF_Char((char)69, 69, 67, 1, 10, 14),
		new IF_Char((char)70, 70, 226, 18, 9, 14),
		new IF_Char((char)71, 71, 81, 35, 13, 14),
		new IF_Char((char)72, 72, 166, 1, 12, 14),
		new IF_Char((char)73, 73, 74, 35, 6, 14),
		new IF_Char((char)74, 74, 95, 35, 8, 14),
		new IF_Char((char)75, 75, 123, 1, 12, 14),
		new IF_Char((char)76, 76, 104, 35, 10, 14),
		new IF_Char((char)77, 77, 150, 1, 15, 14),
		new IF_Char((char)78, 78, 142, 35, 13, 14),
		new IF_Char((char)79, 79, 179, 1, 15, 14),
		new IF_Char((char)80, 80, 208, 1, 11, 14),
		new IF_Char((char)81, 81, 15, 35, 15, 16, 0, -2),
		new IF_Char((char)82, 82, 49, 35, 12, 14),
		new IF_Char((char)83, 83, 236, 18, 11, 14),
		new IF_Char((char)84, 84, 1, 18, 11, 14),
		new IF_Char((char)85, 85, 62, 35, 11, 14),
		new IF_Char((char)86, 86, 128, 35, 13, 14),
		new IF_Char((char)87, 87, 31, 35, 17, 14),
		new IF_Char((char)88, 88, 42, 18, 13, 14),
		new IF_Char((char)89, 89, 13, 18, 13, 14),
		new IF_Char((char)90, 90, 115, 35, 12, 14),
		new IF_Char((char)92, 92, 83, 53, 9, 14),
		new IF_Char((char)97, 97, 1, 76, 11, 11),
		new IF_Char((char)98, 98, 27, 72, 12, 15),
		new IF_Char((char)99, 99, 227, 76, 10, 11),
		new IF_Char((char)100, 100, 166, 90, 12, 15),
		new IF_Char((char)101, 101, 74, 76, 11, 11),
		new IF_Char((char)102, 102, 179, 90, 8, 15),
		new IF_Char((char)103, 103, 20, 114, 11, 14, 0, -3),
		new IF_Char((char)104, 104, 169, 111, 10, 14),
		new IF_Char((char)105, 105, 13, 114, 6, 11),
		new IF_Char((char)106, 106, 32, 109, 8, 19, 0, -3),
		new IF_Char((char)107, 107, 137, 73, 11, 14),
		new IF_Char((char)108, 108, 41, 110, 6, 15),
		new IF_Char((char)109, 109, 175, 76, 15, 11),
		new IF_Char((char)110, 110, 72, 114, 11, 11),
		new IF_Char((char)111, 111, 191, 76, 12, 11),
		new IF_Char((char)112, 112, 215, 76, 11, 14, 0, -3),
		new IF_Char((char)113, 113, 210, 94, 12, 14, 0, -3),
		new IF_Char((char)114, 114, 239, 94, 8, 11),
		new IF_Char((char)115, 115, 188, 94, 9, 11),
		new IF_Char((char)116, 116, 161, 112, 7, 13),
		new IF_Char((char)117, 117, 1, 114, 11, 11),
		new IF_Char((char)118, 118, 59, 114, 12, 11),
		new IF_Char((char)119, 119, 223, 94, 15, 11),
		new IF_Char((char)120, 120, 38, 94, 11, 11),
		new IF_Char((char)121, 121, 180, 114, 12, 14, 0, -3),
		new IF_Char((char)122, 122, 48, 114, 10, 11),
		new IF_Char((char)161, 161, 151, 56, 6, 14, 0, -3),
		new IF_Char((char)169, 169, 58, 53, 14, 14),
		new IF_Char((char)174, 174, 95, 111, 14, 14),
		new IF_Char((char)191, 191, 84, 114, 10, 14, 0, -3),
		new IF_Char((char)199, 199, 232, 1, 12, 16, 0, -2),
		new IF_Char((char)223, 223, 198, 94, 11, 11),
		new IF_Char((char)231, 231, 238, 76, 10, 13, 0, -2),
		new IF_Char((char)768, 768, 131, 53, 9, 5, 0, 0, 0, true),
		new IF_Char((char)769, 769, 141, 53, 9, 5, 0, 0, 0, true),
		new IF_Char((char)770, 770, 121, 59, 10, 5, 0, 0, 0, true),
		new IF_Char((char)771, 771, 103, 53, 10, 5, 0, 0, 0, true),
		new IF_Char((char)774, 774, 103, 53, 10, 5, 0, 0, 0, true),
		new IF_Char((char)775, 775, 188, 51, 6, 6, 0, 0, 0, true),//.
		new IF_Char((char)776, 776, 121, 53, 9, 5, 0, 0, 0, true),
		new IF_Char((char)780, 780, 132, 59, 10, 5, 0, 0, 0, true),
		new IF_Char((char)1041, 1041, 16, 1, 12, 14),//Б
		new IF_Char((char)1043, 1043, 42, 1, 9, 14),//Г
		new IF_Char((char)1044, 1044, 52, 1, 14, 16, 0, -2),//Д:Д
		new IF_Char((char)1046, 1046, 78, 1, 18, 14),//Ж
		new IF_Char((char)1047, 1047, 97, 1, 11, 14),//З
		new IF_Char((char)1048, 1048, 109, 1, 13, 14),//И
		new IF_Char((char)1051, 1051, 136, 1, 13, 14),//Л
		new IF_Char((char)1055, 1055, 195, 1, 12, 14),//П
		new IF_Char((char)1060, 1060, 27, 18, 14, 14),//Ф
		new IF_Char((char)1062, 1062, 56, 18, 14, 16, 0, -2),//Ц
		new IF_Char((char)1063, 1063, 71, 18, 12, 14),//Ч
		new IF_Char((char)1064, 1064, 84, 18, 17, 14),//Ш
		new IF_Char((char)1065, 1065, 102, 18, 18, 16, 0, -2),//Щ
		new IF_Char((char)1066, 1066, 121, 18, 14, 14),//Ъ
		new IF_Char((char)1067, 1067, 149, 18, 16, 14),//Ы
		new IF_Char((char)1068, 1068, 136, 18, 12, 14),//Ь
		new IF_Char((char)1069, 1069, 166, 18, 11, 14),//Э
		new IF_Char((char)1070, 1070, 178, 18, 19, 14),//Ю
		new IF_Char((char)1071, 1071, 198, 18, 13, 14),//Я
		new IF_Char((char)1073, 1073, 13, 70, 13, 17),//б
		new IF_Char((char)1074, 1074, 40, 76, 10, 11),//в
		new IF_Char((char)1075, 1075, 51, 76, 9, 11),//г
		new IF_Char((char)1076, 1076, 61, 76, 12, 13, 0, -2),//д
		new IF_Char((char)1078, 1078, 86, 76, 16, 11),//ж
		new IF_Char((char)1079, 1079, 103, 76, 9, 11),//з
		new IF_Char((char)1080, 1080, 113, 76, 11, 11),//и
		new IF_Char((char)1082, 1082, 125, 76, 11, 11),//к
		new IF_Char((char)1083, 1083, 149, 76, 11, 11),//л
		new IF_Char((char)1084, 1084, 161, 76, 13, 11),//м
		new IF_Char((char)1085, 1085, 150, 114, 10, 11),//н
		new IF_Char((char)1087, 1087, 204, 76, 10, 11),//п
		new IF_Char((char)1090, 1090, 1, 94, 9, 11),//т
		new IF_Char((char)1092, 1092, 22, 92, 15, 16, 0, -3),//ф
		new IF_Char((char)1094, 1094, 50, 94, 11, 13, 0, -2),//ц
		new IF_Char((char)1095, 1095, 62, 94, 10, 11),//ч
		new IF_Char((char)1096, 1096, 73, 94, 14, 11),//ш
		new IF_Char((char)1097, 1097, 88, 94, 15, 13, 0, -2),//щ
		new IF_Char((char)1098, 1098, 104, 94, 12, 11),//ъ
		new IF_Char((char)1099, 1099, 128, 94, 14, 11),//ы
		new IF_Char((char)1100, 1100, 117, 94, 10, 11),//ь
		new IF_Char((char)1101, 1101, 143, 94, 10, 11),//э
		new IF_Char((char)1102, 1102, 134, 114, 15, 11),//ю
		new IF_Char((char)1103, 1103, 154, 94, 11, 11),//я
		new IF_Char((char)7838, 7838, 1, 35, 13, 14),//ẞ
		new IF_Char((char)8220, 8220, 196, 52, 8, 7, 0, 8),//“
		new IF_Char((char)8221, 8221, 205, 52, 8, 7, 0, 8),//”
		new IF_Char((char)8364, 8364, 193, 111, 12, 14),//€
		new IF_Char((char)9773, 9773, 222, 111, 14, 14)//☭
	};
	
	/// <summary>
	/// Runs a binary search over the inclusive range minID..maxID. For 'A' (65) the probes are 71
	/// (113), 35 (72), 17 (51), 26 (63), 30 (67) and 28, which holds 65, so row 28 is returned
	/// after six probes.
	/// </summary>
	public static IF_Char GetItem (char symbol) {
		int minID = 0;
		// maxID is the last valid index. With an empty table it would be -1, and the first probe
		// would read index -1 and throw. Here it starts at 143.
		int maxID = _table.Length - 1;
		
		// The loop exits only through a return. Each pass either returns or moves one bound past
		// the probe, so the range shrinks and the loop ends.
		for (;;) {
			// Select query to search position
			int queryID = (minID + maxID)/2;
			
			// Subtracting one char from another yields an int, so the sign gives the direction and
			// the result cannot overflow.
			int value = symbol - _table[queryID].symbol;
			// Select direction to search
			if (value > 0) minID = queryID+1;
			else if (value < 0) maxID = queryID-1;
			else return _table[queryID];
			
			// Stops when the range is empty. For '#' (35) the probes are 71, 35, 17, 8, 3, 1 and
			// 2, the last holding 34. minID then becomes 3, which exceeds maxID 2, so row 0 is
			// returned.
			if (minID > maxID) return _table[0];
		}
	}
	
	/// <summary>
	/// Returns an empty string for empty input. A null argument throws a NullReferenceException
	/// when foreach starts.
	/// </summary>
	public static string Replace (string value) {
		// Each += builds a new string, so the total work grows with the square of the text length.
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
			
			// For the same reason as in GetItem, the int difference decides which half of the
			// table is searched next.
			int value = ch - _replaceTable[queryID].from;
			// Select direction to search
			if (value > 0) minID = queryID+1;
			else if (value < 0) maxID = queryID-1;
			else return _replaceTable[queryID].to;
			
			// When a code has no entry, it comes back unchanged as a one-character string. For 'a'
			// (97) the last probe is index 0 (105), which sets maxID to -1, so "a" is returned.
			if (minID > maxID) return ch.ToString();
		}
	}
}

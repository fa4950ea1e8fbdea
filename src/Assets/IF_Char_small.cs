/*
 * Converts text into glyph rows for the smaller of two character sets. Replace sends each
 * character through ReplaceChar, which binary-searches the sorted _replaceTable and returns the
 * substitute string or the character unchanged. GetItem binary-searches _table for one character's
 * row and returns the code-0 row when no row matches. Both searches work only while their tables
 * stay in ascending code order. The data and logic match the big set, but the set of codes that
 * are substituted or given their own rows differs.
 */
using UnityEngine;

/// <summary>
/// Every member is static, so all callers share one copy of both tables and both metrics, and no
/// inherited instance state is read or written here.
/// </summary>
public class IF_Char_small: IF_Char {
	/// <summary>
	/// The line metrics for this set are 16 and 13, against 20 and 17 in the big set. They are
	/// public, static and not readonly, so any code can reassign them globally.
	/// </summary>
	public static float LINE_HEIGHT = 16f;
	public static float LINE_OFFSET = 13f;
	
	// Match ascii code to letter-sprite
	private static IF_Replace[] _replaceTable = new IF_Replace[] {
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
		new IF_Replace((char)1061, "X"),
		new IF_Replace((char)1072, "a"),//1072=а-a
		new IF_Replace((char)1074, "b"),//1074=в-b
		new IF_Replace((char)1077, "e"),//1077=е-e
		new IF_Replace((char)1081, "й"),//1081=й
		new IF_Replace((char)1082, "k"),//1082=к-k
		new IF_Replace((char)1084, "m"),//1084=м-m
		new IF_Replace((char)1085, "h"),
		new IF_Replace((char)1086, "o"),
		new IF_Replace((char)1088, "p"),
		new IF_Replace((char)1089, "c"),
		new IF_Replace((char)1090, "t"),
		new IF_Replace((char)1093, "x"),
		new IF_Replace((char)1105, "ë"),
		new IF_Replace((char)8211, "-")//8211=–;0x2013=–, \u2013
	};
	/// <summary>
	/// Has 141 rows in ascending order of their first argument, and GetItem depends on that order.
	/// Row 0, with code 0, is the fallback. Unlike the big set, this set has rows for 1059, 1091
	/// and 8217 but none for 775 or for 1074, 1082, 1084, 1085 and 1090, which its _replaceTable
	/// rewrites instead. The combining marks 768 to 780 are the only rows that pass a trailing
	/// true.
	/// </summary>
	public static IF_Char[] _table = new IF_Char[] {
		new IF_Char((char)0, 0, 10, 0, 256, 10),
		new IF_Char((char)33, 33, 192, 141, 3, 10),
		new IF_Char((char)34, 34, 130, 164, 4, 4, 0, 5),
		new IF_Char((char)36, 36, 8, 152, 5, 10),
		new IF_Char((char)37, 37, 178, 164, 8, 9),
		new IF_Char((char)38, 38, 201, 163, 8, 10),
		new IF_Char((char)39, 39, 127, 164, 2, 4, 0, 5),
		new IF_Char((char)40, 40, 89, 162, 3, 12, 0, -1),
		new IF_Char((char)41, 41, 93, 162, 3, 12, 0, -1),
		new IF_Char((char)43, 43, 43, 153, 6, 7, 0, 1),
		new IF_Char((char)44, 44, 35, 158, 3, 5, 0, -2),
		new IF_Char((char)45, 45, 50, 155, 5, 3, 0, 3),
		new IF_Char((char)46, 46, 27, 158, 3, 3),
		new IF_Char((char)47, 47, 103, 163, 5, 11, 0, -1),
		new IF_Char((char)48, 48, 1, 152, 6, 10),
		new IF_Char((char)49, 49, 196, 141, 4, 10),
		new IF_Char((char)50, 50, 201, 141, 6, 10),
		new IF_Char((char)51, 51, 208, 141, 6, 10),
		new IF_Char((char)52, 52, 215, 141, 7, 10),
		new IF_Char((char)53, 53, 223, 141, 6, 10),
		new IF_Char((char)54, 54, 230, 141, 6, 10),
		new IF_Char((char)55, 55, 237, 141, 6, 10),
		new IF_Char((char)56, 56, 244, 141, 7, 10),
		new IF_Char((char)57, 57, 127, 115, 6, 10),
		new IF_Char((char)58, 58, 31, 154, 3, 7),
		new IF_Char((char)59, 59, 39, 154, 3, 9, 0, -2),
		new IF_Char((char)63, 63, 186, 141, 5, 10),
		new IF_Char((char)64, 64, 112, 141, 9, 10),
		new IF_Char((char)65, 65, 1, 129, 6, 10),
		new IF_Char((char)66, 66, 15, 129, 6, 10),
		new IF_Char((char)67, 67, 139, 129, 7, 10),
		new IF_Char((char)68, 68, 36, 141, 7, 10),
		new IF_Char((char)69, 69, 44, 129, 6, 10),
		new IF_Char((char)70, 70, 44, 141, 6, 10),
		new IF_Char((char)71, 71, 142, 141, 7, 10),
		new IF_Char((char)72, 72, 104, 129, 8, 10),
		new IF_Char((char)73, 73, 108, 141, 3, 10),
		new IF_Char((char)74, 74, 150, 141, 6, 10),
		new IF_Char((char)75, 75, 77, 129, 8, 10),
		new IF_Char((char)76, 76, 157, 141, 6, 10),
		new IF_Char((char)77, 77, 94, 129, 9, 10),
		new IF_Char((char)78, 78, 178, 141, 7, 10),
		new IF_Char((char)79, 79, 113, 129, 8, 10),
		new IF_Char((char)80, 80, 131, 129, 7, 10),
		new IF_Char((char)81, 81, 67, 141, 7, 10),
		new IF_Char((char)82, 82, 85, 141, 7, 10),
		new IF_Char((char)83, 83, 51, 141, 6, 10),
		new IF_Char((char)84, 84, 155, 129, 8, 10),
		new IF_Char((char)85, 85, 100, 141, 7, 10),
		new IF_Char((char)86, 86, 171, 141, 6, 10),
		new IF_Char((char)87, 87, 75, 141, 9, 10),
		new IF_Char((char)88, 88, 185, 129, 9, 10),
		new IF_Char((char)89, 89, 93, 141, 6, 10),
		new IF_Char((char)90, 90, 164, 141, 6, 10),
		new IF_Char((char)92, 92, 97, 163, 5, 11, 0, -1),
		new IF_Char((char)97, 97, 56, 153, 5, 8),
		new IF_Char((char)98, 98, 68, 153, 5, 8),
		new IF_Char((char)99, 99, 162, 153, 5, 8),
		new IF_Char((char)100, 100, 244, 153, 5, 8),
		new IF_Char((char)101, 101, 87, 153, 5, 8),
		new IF_Char((char)102, 102, 250, 153, 5, 8),
		new IF_Char((char)103, 103, 52, 165, 5, 8),
		new IF_Char((char)104, 104, 135, 153, 6, 8),
		new IF_Char((char)105, 105, 48, 165, 3, 8),
		new IF_Char((char)106, 106, 58, 165, 5, 8),
		new IF_Char((char)107, 107, 114, 153, 6, 8),
		new IF_Char((char)108, 108, 64, 165, 5, 8),
		new IF_Char((char)109, 109, 127, 153, 7, 8),
		new IF_Char((char)110, 110, 82, 165, 6, 8),
		new IF_Char((char)111, 111, 142, 153, 6, 8),
		new IF_Char((char)112, 112, 156, 153, 5, 8),
		new IF_Char((char)113, 113, 14, 165, 6, 8),
		new IF_Char((char)114, 114, 29, 165, 5, 8),
		new IF_Char((char)115, 115, 1, 165, 5, 8),
		new IF_Char((char)116, 116, 174, 153, 5, 8),
		new IF_Char((char)117, 117, 41, 165, 6, 8),
		new IF_Char((char)118, 118, 76, 165, 5, 8),
		new IF_Char((char)119, 119, 21, 165, 7, 8),
		new IF_Char((char)120, 120, 149, 165, 6, 8),
		new IF_Char((char)121, 121, 35, 165, 5, 8),
		new IF_Char((char)122, 122, 70, 165, 5, 8),
		new IF_Char((char)161, 161, 123, 117, 3, 10, 0, -2),
		new IF_Char((char)169, 169, 122, 141, 9, 10),
		new IF_Char((char)174, 174, 132, 141, 9, 10),
		new IF_Char((char)191, 191, 22, 129, 5, 10, 0, -2),
		new IF_Char((char)199, 199, 147, 129, 7, 11, 0, -1),
		new IF_Char((char)223, 223, 7, 165, 6, 8),
		new IF_Char((char)231, 231, 168, 153, 5, 9, 0, -1),
		new IF_Char((char)768, 768, 19, 154, 6, 2, 0, 0, 0, true),
		new IF_Char((char)769, 769, 19, 157, 6, 2, 0, 0, 0, true),
		new IF_Char((char)770, 770, 14, 153, 4, 2, 0, 0, 0, true),
		new IF_Char((char)771, 771, 14, 159, 4, 2, 0, 0, 0, true),
		new IF_Char((char)774, 774, 163, 165, 5, 3, 0, 0, 0, true),
		new IF_Char((char)776, 776, 26, 155, 4, 2, 0, 0, 0, true),
		new IF_Char((char)780, 780, 14, 156, 4, 2, 0, 0, 0, true),
		new IF_Char((char)1041, 1041, 8, 129, 6, 10),//Б
		new IF_Char((char)1043, 1043, 28, 129, 6, 10),//Г
		new IF_Char((char)1044, 1044, 35, 129, 8, 11, 0, -1),//Д:Д
		new IF_Char((char)1046, 1046, 51, 129, 9, 10),//Ж
		new IF_Char((char)1047, 1047, 61, 129, 6, 10),//З
		new IF_Char((char)1048, 1048, 68, 129, 8, 10),//И
		new IF_Char((char)1051, 1051, 86, 129, 7, 10),//Л
		new IF_Char((char)1055, 1055, 122, 129, 8, 10),//П
		new IF_Char((char)1059, 1059, 164, 129, 8, 10),//У
		new IF_Char((char)1060, 1060, 173, 129, 11, 10),//Ф
		new IF_Char((char)1062, 1062, 195, 129, 8, 10),//Ц
		new IF_Char((char)1063, 1063, 204, 129, 8, 10),//Ч
		new IF_Char((char)1064, 1064, 213, 129, 10, 10),//Ш
		new IF_Char((char)1065, 1065, 224, 129, 10, 10),//Щ
		new IF_Char((char)1066, 1066, 235, 129, 8, 10),//Ъ
		new IF_Char((char)1067, 1067, 1, 141, 9, 10),//Ы
		new IF_Char((char)1068, 1068, 244, 129, 8, 10),//Ь
		new IF_Char((char)1069, 1069, 11, 141, 6, 10),//Э
		new IF_Char((char)1070, 1070, 18, 141, 10, 10),//Ю
		new IF_Char((char)1071, 1071, 29, 141, 6, 10),//Я
		new IF_Char((char)1073, 1073, 62, 153, 5, 8),//б
		new IF_Char((char)1075, 1075, 74, 153, 5, 8),//г
		new IF_Char((char)1076, 1076, 80, 153, 6, 9, 0, -1),//д
		new IF_Char((char)1078, 1078, 93, 153, 7, 8),//ж
		new IF_Char((char)1079, 1079, 101, 153, 5, 8),//з
		new IF_Char((char)1080, 1080, 107, 153, 6, 8),//и
		new IF_Char((char)1083, 1083, 121, 153, 5, 8),//л
		new IF_Char((char)1087, 1087, 149, 153, 6, 8),//п
		new IF_Char((char)1091, 1091, 180, 153, 5, 8),//у
		new IF_Char((char)1092, 1092, 141, 165, 7, 8),//ф
		new IF_Char((char)1094, 1094, 156, 165, 6, 8),//ц
		new IF_Char((char)1095, 1095, 135, 165, 5, 8),//ч
		new IF_Char((char)1096, 1096, 186, 153, 7, 8),//ш
		new IF_Char((char)1097, 1097, 194, 153, 7, 8),//щ
		new IF_Char((char)1098, 1098, 202, 153, 6, 8),//ъ
		new IF_Char((char)1099, 1099, 215, 153, 7, 8),//ы
		new IF_Char((char)1100, 1100, 209, 153, 5, 8),//ь
		new IF_Char((char)1101, 1101, 223, 153, 5, 8),//э
		new IF_Char((char)1102, 1102, 229, 153, 8, 8),//ю
		new IF_Char((char)1103, 1103, 238, 153, 5, 8),//я
		new IF_Char((char)7838, 7838, 58, 141, 8, 10),//ẞ
		new IF_Char((char)8217, 8217, 123, 164, 3, 5, 0, 4),
		new IF_Char((char)8220, 8220, 116, 164, 6, 5, 0, 4),//“
		new IF_Char((char)8221, 8221, 109, 164, 6, 5, 0, 4),//”
		new IF_Char((char)8364, 8364, 169, 163, 8, 10),//€
		new IF_Char((char)9773, 9773, 187, 163, 10, 10)//☭
	};
	
	/// <summary>
	/// Runs a binary search over the inclusive range minID..maxID. For 8217 the probes are 70
	/// (112), 105 (1062), 123 (1091), 132 (1101) and 136, which matches. The big set has no such
	/// row and falls back to row 0 for this code.
	/// </summary>
	public static IF_Char GetItem (char symbol) {
		int minID = 0;
		// maxID is the last valid index, 140 here. An empty table would make it -1, and the first
		// probe would throw.
		int maxID = _table.Length - 1;
		
		// The loop exits only through a return. Every pass moves a bound past the probe, so the
		// range keeps shrinking.
		for (;;) {
			// Select query to search position
			int queryID = (minID + maxID)/2;
			
			// char minus char yields an int, so the sign picks the direction and the result cannot
			// overflow.
			int value = symbol - _table[queryID].symbol;
			// Select direction to search
			if (value > 0) minID = queryID+1;
			else if (value < 0) maxID = queryID-1;
			else return _table[queryID];
			
			// An empty range means the code has no row, so the search returns row 0 rather than
			// null. Callers therefore always receive a row.
			if (minID > maxID) return _table[0];
		}
	}
	
	/// <summary>
	/// Returns an empty string for empty input. A null argument throws a NullReferenceException
	/// when foreach starts.
	/// </summary>
	public static string Replace (string value) {
		// Concatenating in the loop allocates a new string for each character.
		string result = string.Empty;
		
		foreach (char ch in value) {
			// This table has no entry for 105, so 'i' passes through as a single character. The
			// big set expands it to two.
			result += ReplaceChar(ch);
		}
		return result;
	}
	
	/// <summary>
	/// Runs the same binary search as GetItem, over the 79 entries of _replaceTable, from 192 to
	/// 8211. For 1074 the probes are 39 (243), 59 (1053), 69 (1082), 64 (1061) and 66, which
	/// matches and returns "b".
	/// </summary>
	private static string ReplaceChar (char ch) {
		int minID = 0;
		int maxID = _replaceTable.Length - 1;
		
		for (;;) {
			// Select query to search position
			int queryID = (minID + maxID)/2;
			
			// As in GetItem, the int difference decides which half of the table is searched next.
			int value = ch - _replaceTable[queryID].from;
			// Select direction to search
			if (value > 0) minID = queryID+1;
			else if (value < 0) maxID = queryID-1;
			else return _replaceTable[queryID].to;
			
			// A code with no entry comes back unchanged as a one-character string. For example,
			// 'i' (105) drives maxID below 0 after probing index 0 (192).
			if (minID > maxID) return ch.ToString();
		}
	}
}

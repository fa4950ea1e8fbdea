/// <summary>
/// Holds one string per language in a ten-entry array indexed by the language's integer value;
/// shorter constructors chain into the full one and fill the missing languages.
/// </summary>
public class LocalizedText
{
	public string[] values;
	
	public LocalizedText(string english, string german, string french, string spanish,
						string italian, string russian, string chinese, string korean, string japanese, string chinese_2)
	{
		values = new string[]{english, german, french, spanish, italian, russian, chinese, 
								korean, japanese, chinese_2};
	}
	
	public LocalizedText(string english, string german, string french, string spanish,
						string italian, string russian, string chinese, string korean, string japanese)
		: this(english, german, french, spanish, italian, russian, chinese, korean, japanese, chinese)
	{}

	/// <summary>
	/// Chinese, Korean and Japanese fall back to English, and the nine-argument form then copies
	/// Chinese into the tenth slot.
	/// </summary>
	public LocalizedText(string english, string german, string french, string spanish,
						string italian, string russian)
		: this(english, german, french, spanish, italian, russian, english, english, english)
	{}


	public LocalizedText(string value)
		: this(value, value, value, value, value, value)
	{}

	public LocalizedText()
		: this("ЗаполниТекст")
	{}
}

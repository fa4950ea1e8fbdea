/*
 * Resolves the interface language on first access and caches it; the result is cast to int to
 * index per-language string arrays such as LocalizedText.values.
 */
using UnityEngine;

public class Localization_APvDZ
{

	private static LANGUAGE _language = LANGUAGE.UNKNOWN;
	public static LANGUAGE language
	{
		get
		{
			// UNKNOWN marks an unresolved value, so the platform checks, system checks and log run
			// only once.
			if (_language == LANGUAGE.UNKNOWN)
			{
				// Two Russian-store platforms force Russian and WebRU forces English. Elsewhere
				// the system language decides, defaulting to English, with Belarusian and
				// Ukrainian mapped to Russian and Chinese mapped to CHINESE_2.
				if (APvDZ_Platform.current == PLATFORM.GooglePlay_RUS || APvDZ_Platform.current == PLATFORM.AmazonShop_RUS)
				{
					_language = LANGUAGE.RUSSIAN;
				}
				else if (APvDZ_Platform.current == PLATFORM.WebRU)
				{
					_language = LANGUAGE.ENGLISH;
				}
				else
				{
					_language = LANGUAGE.ENGLISH;
					switch (Application.systemLanguage)
					{
					case SystemLanguage.German:
						_language = LANGUAGE.GERMAN;
						break;
					case SystemLanguage.French:
						_language = LANGUAGE.FRENCH;
						break;
					case SystemLanguage.Spanish:
						_language = LANGUAGE.SPANISH;
						break;
					case SystemLanguage.Italian:
						_language = LANGUAGE.ITALIAN;
						break;
					case SystemLanguage.Belarusian:
						_language = LANGUAGE.RUSSIAN;
						break;
					case SystemLanguage.Russian:
						_language = LANGUAGE.RUSSIAN;
						break;
					case SystemLanguage.Ukrainian:
						_language = LANGUAGE.RUSSIAN;
						break;
					case SystemLanguage.Chinese:
						_language = LANGUAGE.CHINESE_2;
						break;
					case SystemLanguage.Korean:
						_language = LANGUAGE.KOREAN;
						break;
					case SystemLanguage.Japanese:
						_language = LANGUAGE.JAPANESE;
						break;
					}
				}
				
				Debug.Log (Application.systemLanguage + " > " + _language);
			}
			return _language;
		}
	}
}

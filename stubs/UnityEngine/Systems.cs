// Stand-in for UnityEngine's services: Time, Input, Screen, PlayerPrefs (kept in a prefs file), Application,
// SystemInfo, Resources, Debug. The player feeds Input and reads the log through Debug.logger.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 30f;
		public static float time;
		public static float fixedTime;
		public static int frameCount;
	}

	public enum KeyCode
	{
		Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		// the player sets these before a frame
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		static bool _mouseWasHeld;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static string inputString = "";
		public static float scrollWheel;
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// Only button 0 is modelled; any other button reads as never held, pressed or released,
		/// unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !_mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && _mouseWasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool anyKey { get { return keysDown.Count > 0 || mouseHeld || inputString.Length > 0; } }
		/// <summary>
		/// Every axis but the scroll wheel reads 0; Unity reports its configured axes and throws
		/// for an undefined name.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scrollWheel : 0f; }

		internal static void EndFrame()
		{
			_mouseWasHeld = mouseHeld;
			keysDown.Clear();
			inputString = "";
			scrollWheel = 0f;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class PlayerPrefs
	{
		static string _path = "playerprefs.txt";
		static Dictionary<string, string> _values;

		// the prefs file; set by the player before the game starts
		public static string path
		{
			get { return _path; }
			set { _path = value; _values = null; }
		}
		static Dictionary<string, string> Values()
		{
			if (_values != null) return _values;
			_values = new Dictionary<string, string>();
			if (File.Exists(_path))
			{
				foreach (string line in File.ReadAllLines(_path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) _values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
				}
			}
			return _values;
		}
		static void Set(string key, string value)
		{
			Values()[key] = value;
			// Each change is written to the prefs file at once; Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values()) lines.Add(p.Key + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(_path, lines);
		}
		public static void DeleteAll() { Values().Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int r;
			return Values().TryGetValue(key, out v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Hungarian, Unknown
	}

	public class AsyncOperation
	{
		public bool isDone;
		public float progress;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool quitRequested;

		// from LANG, as a device reports its language
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				string[] codes = { "af", "be", "zh", "fr", "de", "it", "ja", "ko", "ru", "es", "uk", "en", "pt", "pl", "nl" };
				SystemLanguage[] values = { SystemLanguage.Afrikaans, SystemLanguage.Belarusian, SystemLanguage.Chinese, SystemLanguage.French,
					SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.Russian,
					SystemLanguage.Spanish, SystemLanguage.Ukrainian, SystemLanguage.English, SystemLanguage.Portuguese, SystemLanguage.Polish, SystemLanguage.Dutch };
				for (int i = 0; i < codes.Length; i++) if (lang.StartsWith(codes[i])) return values[i];
				return lang == "" || lang.StartsWith("c") ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine._pendingScene = name;
			return new AsyncOperation();
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Any path yields a new 1x1 texture named after the file and never null; Unity returns
		/// null when nothing is found at the path.
		/// </summary>
		public static Object Load(string path) { return new Texture2D(1, 1) { name = System.IO.Path.GetFileName(path) }; }
	}

	public static class Debug
	{
		// where the game's log goes; the player prints it
		public static Action<string> logger = Console.WriteLine;
		public static void Log(object message) { logger(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { logger("Error: " + message); }
	}
}

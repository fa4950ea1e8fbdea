using UnityEngine;
using System;
using System.Collections.Generic;

// The player's progress: best level scores, achievements, losses in a row and the difficulty from them
public class APvDZ_Progress
{
	/// <summary>
	/// These are prefixes. An index or "location_level" is appended, e.g. progress_points_2_5 for
	/// location 2, level 5.
	/// </summary>
	static string POINTS_KEY = "progress_points_";
	static string ACHIEVEMENT_KEY = "progress_achievement_";
	static string COUNT_KEY = "progress_count_";
	static string FACEBOOK_KEY = "progress_facebook_";
	static string TWITTER_KEY = "progress_twitter_";
	static string LOSE_KEY = "progress_lose";
	static string WIN_KEY = "progress_win";

	/// <summary>
	/// Each word sits at the index equal to its value, so IndexOf yields the number.
	/// </summary>
	static string[] _numbers = new string[] {"zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten"};

	public static ACHIEVEMENT_TYPE[] types = new ACHIEVEMENT_TYPE[(int)ACHIEVEMENT.ALL];
	public static int[] thresholds = new int[(int)ACHIEVEMENT.ALL];
	/// <summary>
	/// Percent 0..100 per achievement. It is saved as an int, so 66.6 reloads as 66.
	/// </summary>
	static float[] _progress = new float[(int)ACHIEVEMENT.ALL];
	public static int[] counts = new int[(int)ACHIEVEMENT.ALL];

	// Achievements completed during this level
	public static List<ACHIEVEMENT> newAchievements = new List<ACHIEVEMENT>();
	// -2..2, enemy speed tables are indexed with complexity + 2
	public static int complexity = 0;
	public static bool wasFertilizerDamage = false;

	// Losses in a row, saved at once; setting it to 0 (a win) also counts wins in a row
	public static int _loseCount
	{
		get { return PlayerPrefs.GetInt(LOSE_KEY, 0); }
		set
		{
			// The win streak is read before the loss count is written. Setting 0 turns 2 wins into
			// 3; any other value clears the wins.
			PlayerPrefs.SetInt(WIN_KEY, value == 0 ? _winCount + 1 : 0);
			PlayerPrefs.SetInt(LOSE_KEY, value);
		}
	}
	public static int _winCount { get { return PlayerPrefs.GetInt(WIN_KEY, 0); } }

	// Kind and threshold of each achievement from its English task, e.g. "Use rockfall 5 times in one level"
	static APvDZ_Progress()
	{
		for (int i = 0; i < (int)ACHIEVEMENT.ALL; i++)
		{
			// Each English description needs at least three lines, otherwise this static
			// constructor throws and the class cannot be used.
			string[] strs = AchievementDesc.list[i].description[(int)LANGUAGE.ENGLISH].Split('\n');
			string task = (strs[1] + " " + strs[2]).ToLower();
			types[i] = ACHIEVEMENT_TYPE.INSTANT;
			thresholds[i] = 1;
			foreach (string word in task.Split(' '))
			{
				int n = Array.IndexOf(_numbers, word);
				// "zero" and "one" are skipped (n <= 1), so "one level" is not read as a
				// threshold. TryParse sets n to 0 on failure. A task without a number stays
				// INSTANT with threshold 1.
				if (n > 1 || int.TryParse(word, out n))
				{
					types[i] = (task.Contains("one level") || task.Contains("same level")) ? ACHIEVEMENT_TYPE.LEVEL : ACHIEVEMENT_TYPE.GAME;
					thresholds[i] = n;
					break;
				}
			}
		}
	}

	public static void Init()
	{
		for (int i = 0; i < (int)ACHIEVEMENT.ALL; i++)
		{
			_progress[i] = PlayerPrefs.GetInt(ACHIEVEMENT_KEY + i.ToString(), 0);
			// Only whole-game counts persist; per-level counts start at 0.
			counts[i] = (types[i] == ACHIEVEMENT_TYPE.GAME) ? PlayerPrefs.GetInt(COUNT_KEY + i.ToString(), 0) : 0;
		}
		newAchievements.Clear();
	}

	public static int GetLevelPoints()
	{
		return GetLevelPoints(GameLogic.curentLocationNumber, GameLogic.curentLevelNumber);
	}

	// Best score of the level, 0 if not passed
	public static int GetLevelPoints(int location, int level)
	{
		string key = POINTS_KEY + location.ToString() + "_" + level.ToString();
		// The value is stored as "points-hash". A missing, malformed or mismatching value reads as
		// 0.
		string[] parts = PlayerPrefs.GetString(key, string.Empty).Split('-');
		int points = 0;
		if (parts.Length == 2 && Upgrade.VerifyMd5Hash(key + parts[0], parts[1]))
		{
			int.TryParse(parts[0], out points);
		}
		return points;
	}

	// Keeps the best score of the current level; true if it is a new record
	public static bool SetLevelPoints(int points)
	{
		// An equal score is not rewritten, and 0 or less is never stored.
		if (points <= GetLevelPoints())
		{
			return false;
		}
		string key = POINTS_KEY + GameLogic.curentLocationNumber.ToString() + "_" + GameLogic.curentLevelNumber.ToString();
		PlayerPrefs.SetString(key, points.ToString() + "-" + Upgrade.GetMd5Hash(key + points.ToString()));
		return true;
	}

	public static void UnlockAchievement(ACHIEVEMENT a)
	{
		UnlockAchievement(a, 100.0f);
	}

	// Keeps the highest percent, capped at 100
	public static void UnlockAchievement(ACHIEVEMENT a, float percent)
	{
		int i = (int)a;
		percent = Mathf.Min(percent, 100.0f);
		// Progress only rises. Once at 100 this returns, so an achievement joins newAchievements
		// only once.
		if (percent <= _progress[i])
		{
			return;
		}
		if (percent >= 100.0f)
		{
			Debug.Log("Achievement unlocked: " + a.ToString());
			newAchievements.Add(a);
		}
		_progress[i] = percent;
		PlayerPrefs.SetInt(ACHIEVEMENT_KEY + i.ToString(), (int)percent);
	}

	public static void IncParam(ACHIEVEMENT a)
	{
		int i = (int)a;
		// The count may pass the threshold; the percent is capped in UnlockAchievement.
		counts[i]++;
		if (types[i] == ACHIEVEMENT_TYPE.GAME)
		{
			PlayerPrefs.SetInt(COUNT_KEY + i.ToString(), counts[i]);
		}
		// E.g. 2 of 5 gives 40 percent.
		UnlockAchievement(a, 100.0f * counts[i] / thresholds[i]);
	}

	// Breaks a streak
	public static void ResetParam(ACHIEVEMENT a)
	{
		int i = (int)a;
		if (counts[i] == 0)
		{
			return;
		}
		// Per-level counts are cleared in memory only.
		counts[i] = 0;
		if (types[i] == ACHIEVEMENT_TYPE.GAME)
		{
			PlayerPrefs.SetInt(COUNT_KEY + i.ToString(), 0);
		}
	}

	// Level start: per-level counters and this level's new achievements
	public static void ResetParamAll()
	{
		for (int i = 0; i < counts.Length; i++)
		{
			// Whole-game counts survive the level start.
			if (types[i] != ACHIEVEMENT_TYPE.GAME)
			{
				counts[i] = 0;
			}
		}
		newAchievements.Clear();
	}

	public static float GetAchievementProgress(int index)
	{
		return _progress[index];
	}

	public static bool WasPostedFacebook(ACHIEVEMENT a)
	{
		return PlayerPrefs.GetInt(FACEBOOK_KEY + ((int)a).ToString(), 0) > 0;
	}

	public static bool WasPostedTwitter(ACHIEVEMENT a)
	{
		return PlayerPrefs.GetInt(TWITTER_KEY + ((int)a).ToString(), 0) > 0;
	}

	public static void PostFacebook(ACHIEVEMENT a)
	{
		PlayerPrefs.SetInt(FACEBOOK_KEY + ((int)a).ToString(), 1);
	}

	public static void PostTwitter(ACHIEVEMENT a)
	{
		PlayerPrefs.SetInt(TWITTER_KEY + ((int)a).ToString(), 1);
	}

	// Picture name, e.g. "red_pumpkin"
	public static string GetAchievementFileName(ACHIEVEMENT a)
	{
		return a.ToString().ToLower();
	}

	// Level start: easier after losses in a row (-1 from 2, -2 from 4), harder after wins in a row (+1 from 3, +2 from 6)
	public static void CalculateComplexity()
	{
		// E.g. 3 losses give -1 and 7 wins give +2. A single loss, or up to 2 wins, gives 0.
		complexity = (_loseCount > 0) ? -Mathf.Min(_loseCount / 2, 2) : Mathf.Min(_winCount / 3, 2);
	}
}

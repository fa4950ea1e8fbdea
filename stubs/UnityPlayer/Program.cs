// The start: a console player doing Unity's part for the game (see Player).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "playerprefs.txt";
		int seed = 1, width = 1024, height = 768;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--screen")
			{
				string[] wh = args[i + 1].Split('x');
				width = int.Parse(wh[0]);
				height = int.Parse(wh[1]);
			}
			else { Console.Error.WriteLine("usage: UnityPlayer [--prefs FILE] [--seed N] [--screen WxH]"); return 2; }
		}
		Player player = new Player(prefs, seed, width, height, Console.WriteLine);
		string line;
		while (!player.quit && (line = Console.ReadLine()) != null) player.Command(line);
		return 0;
	}
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzGoDebug : GameTest
{
	ITestOutputHelper o;
	public ZzGoDebug(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Debug2()
	{
		AppStore.SetPaid(APvDZ_Platform.prefix + ".secret1");
		Run("type debug", "press level1_5", "wait 3", "press secret", "wait 1", "press back", "press secret", "wait 2");
		for (int s = 0; s < 150 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			if (IF_Menu.activePopup != null && IF_Menu.activePopup.id == IF_MENU_ID.HINT) Run("press close");
			foreach (BaseEnemy e in BaseEnemy.all.ToArray()) if (!(e is CarrotBox)) e.ApplyDamage(100);
		}
		Run("wait 5");
		string p2 = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zzgo2.prefs");
		System.IO.File.Delete(p2);
		log.Clear();
		player = new Player(p2, 1, 1024, 768, log.Add);
		o.WriteLine("start coins " + Upgrade.GetCoins() + " secret " + AllLevels.WasBoughtSecret());
		Run("press play", "press location1", "wait 1", "press skip", "wait 2", "press close");
		for (int s = 0; s < 120 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			foreach (BaseEnemy e in BaseEnemy.all.ToArray()) e.ApplyDamage(100);
		}
		o.WriteLine("coins " + Upgrade.GetCoins() + " pts " + APvDZ_Progress.GetLevelPoints(0, 0) + " secret " + AllLevels.WasBoughtSecret());
		o.WriteLine(player.Show());
		foreach (string l in log) if (!l.StartsWith("Flurry")) o.WriteLine(l);
		System.IO.File.Delete(p2);
	}
}

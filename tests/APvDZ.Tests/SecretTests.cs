using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SecretTests : GameTest
{
	[Fact]
	public void Explore()
	{
		AppStore.SetPaid(APvDZ_Platform.prefix + ".secret1");
		Run("type debug", "press level1_5", "wait 3", "press secret", "wait 1");
		System.IO.File.WriteAllText("/tmp/sx1.txt", player.Show());
		Run("press back");
		System.IO.File.AppendAllText("/tmp/sx1.txt", player.Show());
		Run("press secret", "wait 2");
		System.IO.File.AppendAllText("/tmp/sx1.txt", player.Show());
		for (int s = 0; s < 150 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			if (IF_Menu.activePopup != null && IF_Menu.activePopup.id == IF_MENU_ID.HINT) Run("press close");
			foreach (BaseEnemy e in new List<object>(BaseEnemy.all.ToArray()).ConvertAll(o => (BaseEnemy)o)) if (!(e is CarrotBox)) e.ApplyDamage(100);
			if (s % 10 == 0) System.IO.File.AppendAllText("/tmp/sx1.txt", player.Show());
		}
		Run("wait 5");
		System.IO.File.AppendAllText("/tmp/sx1.txt", player.Show());
		System.IO.File.WriteAllLines("/tmp/sx1.log", log);
	}
}

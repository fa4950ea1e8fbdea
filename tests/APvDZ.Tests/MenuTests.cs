/*
 * The game opens on the main menu, and the credits menu opens from its button and closes back with
 * Escape.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartsAtTheMainMenuAndItsButtonsOpenTheirMenus()
	{
		string show = player.Show();
		Assert.Contains("scene 01_menu", show);
		Assert.Equal(IF_MENU_ID.MAIN_MENU, IF_Menu.active.id);
		Assert.Contains("button play MENU_SELECT 0", show);
		Run("press credits");
		Assert.Equal(IF_MENU_ID.CREDITS, IF_Menu.active.id);
		Assert.Contains("text \"About\"", player.Show());
		Run("key esc");
		Assert.Equal(IF_MENU_ID.MAIN_MENU, IF_Menu.active.id);
		NoExceptions();
	}
}

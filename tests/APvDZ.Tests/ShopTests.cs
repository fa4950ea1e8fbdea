/*
 * Exercises the plant, artifact and specials pages of the shop, with coins set directly through
 * Upgrade. It also covers the not-enough-coins path into a coin pack, restore, and the scroll bar.
 * Expected balances follow the CONST price tables: with 1000 coins, the first promotion leaves
 * 1000 - PRICE_PLANT[0]. When coins fall short, a paid coin pack completes the pending promotion.
 * An unpaid pack leaves coins and rank untouched, and back presses return through the shop to the
 * briefing it was opened from.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// every plant seen and every special open, as the debug menu's revert leaves them
	void OpenPlants(int coins)
	{
		// Reset comes before AddCoins so the balance starts at exactly the given amount.
		Upgrade.Reset();
		Upgrade.AddCoins(coins);
		Run("press shop", "press plants", "wait 1", "press sunflower", "wait 0.5");
	}

	[Fact]
	public void APromotionBoughtWithEnoughCoinsStoresTheRankAndSpendsThePrice()
	{
		OpenPlants(1000);
		Run("press buy_sunflower");
		Assert.Equal(1, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
		Assert.Equal(1000 - CONST.PRICE_PLANT[0], Upgrade.GetCoins());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		Run("press back", "wait 0.5");
		Assert.Null(IF_Menu.activePopup);
		// Once the sunflower rank is bought, the shown screen must list the tomato's buy button
		// with argument 1.
		Assert.Contains("button buy_tomato BUY_PLANT 1", player.Show());
		NoExceptions();
	}

	[Fact]
	public void TheArtifactAtTheEndOfThePlantListIsBoughtWithCoinsAndAddsDamage()
	{
		OpenPlants(20000);
		// Each drag pulls the list 350 pixels down; four of them reach its end, where the artifact
		// sits. Its price is index 15 of PRICE_PLANT.
		for (int i = 0; i < 4; i++) Run("drag 512 250 512 600", "wait 0.3");
		Run("press artifact", "wait 0.5", "press buy_artifact");
		Assert.True(Upgrade.IsAddDamage());
		Assert.Equal(20000 - CONST.PRICE_PLANT[15], Upgrade.GetCoins());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		NoExceptions();
	}

	[Fact]
	public void ChargesBoughtWithCoinsAreAdded()
	{
		Upgrade.Reset();
		Upgrade.AddCoins(1000);
		Run("press shop", "press specials", "wait 1", "press first_aid", "wait 0.5", "press buy_first_aid");
		// First-aid charges are read at index 2 of the specials; one purchase must add exactly one
		// charge.
		Assert.Equal(1, Upgrade.GetSpec(2));
		Assert.Equal(1000 - CONST.PRICE_SPEC[0], Upgrade.GetCoins());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		NoExceptions();
	}

	[Fact]
	public void ShortOfCoinsAPaidCoinPackCompletesThePendingPromotion()
	{
		OpenPlants(300);
		Run("press buy_sunflower");
		Assert.Equal(IF_MENU_ID.NOT_ENOUGH_COINS, IF_Menu.activePopup.id);
		Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
		AppStore.SetPaid(APvDZ_Platform.prefix + ".gorstkamonet");
		Run("press buy_coins");
		Assert.Equal(1, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
		// The expected balance is 300 + PRICE_COINS[0] - PRICE_PLANT[0]. The pack's coins are
		// credited, and then the promotion's price is taken from the new total.
		Assert.Equal(300 + CONST.PRICE_COINS[0] - CONST.PRICE_PLANT[0], Upgrade.GetCoins());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		NoExceptions();
	}

	[Fact]
	public void FromABriefingAnUnpaidPackEndsInFailWithTheCoinsUnchangedAndTheShopGoesBackToTheBriefing()
	{
		Upgrade.Reset();
		Upgrade.AddCoins(300);
		// With the level number set, location1 opens a briefing, and the shop is entered from that
		// briefing.
		GameLogic.curentLevelNumber = 1;
		Run("press play", "press location1", "wait 1", "press shop", "press plants", "wait 1", "press sunflower", "wait 0.5", "press buy_sunflower", "press buy_coins");
		Assert.Contains("AppStore: purchase com.example.apvdz.gorstkamonet unpaid", log);
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		Assert.Equal(300, Upgrade.GetCoins());
		Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
		Run("press back", "wait 0.5");
		Assert.Equal(IF_MENU_ID.SHOP_DAMAGED, IF_Menu.active.id);
		Assert.Null(IF_Menu.activePopup);
		// The first back leaves the plants page and the second leaves the shop, landing on the
		// briefing scene.
		Run("press back", "press back");
		Assert.Equal(IF_MENU_ID.BRIEFING, IF_Menu.active.id);
		Assert.Equal("03_briefing", Engine.loadedScene);
		NoExceptions();
	}

	[Fact]
	public void RestoreFindsNothingAndGoesBackToThePacks()
	{
		Run("press shop", "press coins", "wait 1", "press restore");
		Assert.Contains("AppStore: restore com.example.apvdz.unlock unpaid", log);
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		Assert.False(Upgrade.WasUnlocked());
		Run("press back");
		Assert.Equal(IF_MENU_ID.SHOP_COINS, IF_Menu.active.id);
		NoExceptions();
	}

	[Fact]
	public void DraggingTheScrollBarLeavesTheShopAnsweringTaps()
	{
		Run("press shop", "press plants", "wait 1");
		// The bar's screen centre comes from the first shop container's sized element. Its
		// offsetList is saved beforehand, so the drag 150 pixels up can be shown to have scrolled
		// the list. The back press afterwards checks that the shop still answers taps.
		Vector2 bar = player.ScreenCentre(((InterfaceAPvDZ)InputManager.Interface).shopContainer[0].pos.GetComponent<IF_ElementSized>());
		float offset = ((InterfaceAPvDZ)InputManager.Interface).shopContainer[0].offsetList;
		Run("drag " + (int)bar.x + " " + (int)bar.y + " " + (int)bar.x + " " + (int)(bar.y - 150), "press back");
		Assert.NotEqual(offset, ((InterfaceAPvDZ)InputManager.Interface).shopContainer[0].offsetList);
		Assert.Equal(IF_MENU_ID.SHOP, IF_Menu.active.id);
		NoExceptions();
	}
}

/*
 * Drives the coin-pack page of the shop through scripted input. Without SetPaid the store logs the
 * purchase as unpaid, the coins stay at zero and the fail popup shows. After SetPaid the first
 * pack's coins are credited and the success popup shows.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	void BuyHandful()
	{
		Run("press shop", "press coins", "wait 1", "press buy_handful");
	}

	[Fact]
	public void AnUnpaidCoinPurchaseEndsInTheFailPopupWithTheCoinsUnchanged()
	{
		BuyHandful();
		Assert.Contains("AppStore: purchase com.example.apvdz.gorstkamonet unpaid", log);
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		Assert.Equal(0, Upgrade.GetCoins());
		Run("press back");
		Assert.Equal(IF_MENU_ID.SHOP_COINS, IF_Menu.active.id);
		Assert.Null(IF_Menu.activePopup);
		NoExceptions();
	}

	[Fact]
	public void APaidCoinPackAddsItsCoinsAndShowsTheSuccessPopup()
	{
		// SetPaid has to come before BuyHandful, because the store answers during the buy press.
		AppStore.SetPaid(APvDZ_Platform.prefix + ".gorstkamonet");
		BuyHandful();
		Assert.Equal(CONST.PRICE_COINS[0], Upgrade.GetCoins());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		NoExceptions();
	}
}

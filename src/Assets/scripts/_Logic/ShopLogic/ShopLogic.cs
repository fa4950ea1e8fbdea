/*
 * Runs in-game shop purchases: spending coins on plant upgrades, super items and consumables, and
 * granting store purchases of coin packs, an unlock, secret levels and donations. Each coin spend
 * goes through Upgrade.SpendCoins. On success it updates Upgrade state, fills the shared success
 * popup on the InterfaceAPvDZ instance and plays a sound. On a shortfall it opens the
 * not-enough-coins popup offering a coin pack. The shortfall is kept in the static notEnoughtGroup
 * and notEnoughtValue, so once a store purchase started by BuyCoin comes back through BuyCallback
 * and BuyCoins, the original purchase can be replayed or the right screen reopened. ShopStat is
 * told about each step for analytics.
 */
using UnityEngine;
using System;

public class ShopLogic 
{
  
  /// <summary>
  /// Maps an upgrade entity index 0..6 to its display position, which picks stat item numbers,
  /// ShopDesc rows and icons; for example value 2 maps to position 5.
  /// </summary>
  static private int []     _plantOrder  = new int[]{0,1,5,3,4,2,6};

  /// <summary>
  /// Kind of purchase that fell short or is waiting on the store: 0 none or a plain coin pack, 1
  /// plant, 2 consumable from the shop, 3 consumable in game, 4 super, 5 unlock, 6 donation, 7
  /// secret level. BuyCoins and BuyCallback branch on it and reset it to 0.
  /// </summary>
  static public int         notEnoughtGroup  = 0;
  /// <summary>
  /// Argument of the purchase that fell short. It is passed back to the same Buy method, or to the
  /// click handler for group 3, once coins arrive.
  /// </summary>
  static public int         notEnoughtValue = 0;

  // Покупка при проверке, сколько хватает и разницы. Процесса.
  static public bool BuyPlant ( int value ) {
    // Current level of this entity; it selects the price row and is incremented on success.
    int curStatus = Upgrade.GetValue( (UPGRADE_ENTITY)value );

    // PRICE_PLANT holds rows of eight: columns 0..6 are per-entity prices and column 7 is read by
    // BuySuper. For example, value 2 at level 1 reads index 1*8+2 = 10.
    int bPrice = CONST.PRICE_PLANT[ curStatus * 8 + value ];
    int pos = _plantOrder[value];

    // Stat item uses two slots per display position, offset by level: value 2 (position 5) at
    // level 1 gives item 5*2+1 = 11.
    ShopStat.Start( STAT_START.SHOP_1_2, (STAT_ITEM)( pos * 2 + curStatus ) );
    
    // The success branch runs only when SpendCoins returns true; otherwise the not-enough path
    // below runs.
    if( Upgrade.SpendCoins( bPrice ) ) {
      ShopStat.BuyOK();
      
      curStatus++;
      // The new level is stored before AfterUpgrade refreshes the interface.
      Upgrade.SetValue( (UPGRADE_ENTITY)value, curStatus );

      ((InterfaceAPvDZ)InputManager.Interface).AfterUpgrade();

      
      // The success popup's back button is set to SHOP_DAMAGED right after activation.
      IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
      ((InterfaceAPvDZ)InputManager.Interface).successBack.menuID = IF_MENU_ID.SHOP_DAMAGED;
      
      // The ShopDesc row follows the level just reached: level 1 gives pos*2 and level 2 or more
      // gives pos*2+1, so position 5 reaching level 2 reads row 11.
      int id = pos * 2;
      if( curStatus > 1 ) id++;
      
      // The description needs at least two newline-separated lines; the first two fill
      // successText[0] and [1], and the third slot shows the row's price.
      string[] txt = ShopDesc.list[id].description[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
      
      ((InterfaceAPvDZ)InputManager.Interface).successText[0].SetText( txt[0] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[1].SetText( txt[1] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[2].SetText( ShopDesc.list[id].price );
      
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[0].SetIndex( curStatus );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[1].SetIndex( pos );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[2].SetIndex( 10 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[3].SetIndex( 6 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[4].SetIndex( 0 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[5].SetIndex( 2 );
      
      InputManager.Interface.ClickSound( 1 );
      return true;
    }
    // Remembers the failed plant purchase so BuyCoins can call BuyPlant again after coins are
    // bought.
    ShopLogic.notEnoughtGroup = 1;
    ShopLogic.notEnoughtValue = value;
    IF_Menu.Activate( IF_MENU_ID.NOT_ENOUGH_COINS, true );

    // The coin-pack offer is built only when isShopCoins is set; otherwise the popup opens without
    // it.
    if( APvDZ_Platform.isShopCoins ) {
      // Localized entry 16 is split into four pieces that are joined around the shortfall and the
      // pack amount.
      string[] txt = LocalizedTexts.values[16].values[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
      // Shortfall is price minus current coins; for example, a price of 300 with 120 coins gives
      // 180.
      int need = bPrice - Upgrade.GetCoins();
      ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.action = IF_ACTION.NOT_ENOUGH_BUY;
      // Scans packs from index 4 down to 0, and each pack whose PRICE_COINS value covers the
      // shortfall overwrites the offer. The lowest such index therefore wins, and it is also the
      // last value passed to ShopStat.NotEnough.
      for( int i = 4; i >= 0; i-- ) {
        if( need <= CONST.PRICE_COINS[i] ) {
          ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.value = i;

          ShopStat.NotEnough( (STAT_COIN)i );

          ((InterfaceAPvDZ)InputManager.Interface).notEnoughText.SetText( txt[0] + need.ToString() + txt[1] + "\n" + txt[2] + CONST.PRICE_COINS[i].ToString() + txt[3]);
        }
      }
    }
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.menuID = IF_MENU_ID.SHOP_DAMAGED;
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.value = -1;
    ((InterfaceAPvDZ)InputManager.Interface).ChangeBack( false );
    
    return false;
  }
  
  static public bool BuySuper ( int value ) {
    // The super price is column 7 of row value; value 1 reads index 15. The stat item is 21+value.
    int bPrice = CONST.PRICE_PLANT[ value * 8 + 7 ];

    ShopStat.Start( STAT_START.SHOP_1_2, (STAT_ITEM)( 21 + value ) );

    if( Upgrade.SpendCoins( bPrice ) ) {
      ShopStat.BuyOK();
      // Value 0 raises all seven upgrade entities to level 2; any other value calls AddDamage
      // instead.
      if( value == 0 ) {
        for( int i = 0; i < 7; i++) {
          Upgrade.SetValue( (UPGRADE_ENTITY)i, 2 );
        }
      } else {
        Upgrade.AddDamage();
      }

      ((InterfaceAPvDZ)InputManager.Interface).AfterUpgrade();


      IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
      ((InterfaceAPvDZ)InputManager.Interface).successBack.menuID = IF_MENU_ID.SHOP_DAMAGED;

      // ShopDesc rows from 26 onward describe super items, after the plant, consumable and
      // coin-pack rows.
      string[] txt = ShopDesc.list[value + 26].description[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});

      ((InterfaceAPvDZ)InputManager.Interface).successText[0].SetText( txt[0] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[1].SetText( txt[1] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[2].SetText( ShopDesc.list[ value + 26 ].price );

      ((InterfaceAPvDZ)InputManager.Interface).successIcon[0].SetIndex( 3 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[1].SetIndex( 7 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[2].SetIndex( 10 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[3].SetIndex( 6 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[4].SetIndex( 0 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[5].SetIndex( value );

      InputManager.Interface.ClickSound( 1 );
      return true;
    }
    // Group 4 makes BuyCoins replay BuySuper, and makes a failed store purchase return to
    // SHOP_DAMAGED.
    ShopLogic.notEnoughtGroup = 4;
    ShopLogic.notEnoughtValue = value;
    IF_Menu.Activate( IF_MENU_ID.NOT_ENOUGH_COINS, true );

    if( APvDZ_Platform.isShopCoins ) {
      string[] txt = LocalizedTexts.values[16].values[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
      int need = bPrice - Upgrade.GetCoins();
      ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.action = IF_ACTION.NOT_ENOUGH_BUY;
      for( int i = 4; i >= 0; i-- ) {
        if( need <= CONST.PRICE_COINS[i] ) {
          ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.value = i;

          ShopStat.NotEnough( (STAT_COIN)i );

          ((InterfaceAPvDZ)InputManager.Interface).notEnoughText.SetText( txt[0] + need.ToString() + txt[1] + "\n" + txt[2] + CONST.PRICE_COINS[i].ToString() + txt[3]);
        }
      }
    }
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.menuID = IF_MENU_ID.SHOP_DAMAGED;
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.value = -1;
    
    return false;
  }


  /// <summary>
  /// fromShop separates shop purchases from the in-game offer. It picks the stat start, the group
  /// stored on a shortfall, whether the success popup is shown, and where the close button leads.
  /// </summary>
  static public bool BuySpec ( int value, bool fromShop ) {
    // Stat items 14+value match ShopDesc rows 14..20 used below.
    ShopStat.Start( fromShop ? STAT_START.SHOP_1_2 : STAT_START.INGAME, (STAT_ITEM)( 14 + value ) );

    // PRICE_SPEC is indexed directly by value, which the switch below handles for 0..6.
    int bPrice = CONST.PRICE_SPEC[ value ];
    if( Upgrade.SpendCoins( bPrice ) ) {
      ShopStat.BuyOK();
      // Values pair up: for 0-1, 2-3 and 4-5 the AddSpec slot is 2, 1 and 0, with the even value
      // adding 1 and the odd value adding 3. Value 6 adds 5 to all three slots.
      switch( value ) {
      case 0:
        Upgrade.AddSpec( 2, 1 );
        break;
      case 1:
        Upgrade.AddSpec( 2, 3 );
        break;
      case 2:
        Upgrade.AddSpec( 1, 1 );
        break;
      case 3:
        Upgrade.AddSpec( 1, 3 );
        break;
      case 4:
        Upgrade.AddSpec( 0, 1 );
        break;
      case 5:
        Upgrade.AddSpec( 0, 3 );
        break;
      case 6:
        Upgrade.AddSpec( 0, 5 );
        Upgrade.AddSpec( 1, 5 );
        Upgrade.AddSpec( 2, 5 );
        break;
      }
      
      
      // In-game purchases skip the success popup and only refresh and play the sound.
      if( fromShop ) {
        IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
        ( (InterfaceAPvDZ)InputManager.Interface ).successBack.menuID = IF_MENU_ID.SHOP_CONSUMABLE;
        
        string[] txt = ShopDesc.list[value + 14].description[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
        
        ( (InterfaceAPvDZ)InputManager.Interface ).successText[0].SetText( txt[0] );
        ( (InterfaceAPvDZ)InputManager.Interface ).successText[1].SetText( txt[1] );
        ( (InterfaceAPvDZ)InputManager.Interface ).successText[2].SetText( ShopDesc.list[ value + 14 ].price );
        
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[0].SetIndex( 3 );
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[1].SetIndex( 7 );
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[2].SetIndex( value / 2 * 3 + value % 2 );
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[3].SetIndex( 6 );
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[4].SetIndex( 0 );
        ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[5].SetIndex( 2 );
      }
      
      ((InterfaceAPvDZ)InputManager.Interface).AfterUpgrade();
      
      InputManager.Interface.ClickSound( 1 );
      return true;
    }
    // Group 3 marks an in-game shortfall. BuyCoins answers it by firing IF_Interface.Click with
    // BUY_CONSUMABLE and reopening INGAME_CONTINUE.
    ShopLogic.notEnoughtGroup = fromShop ? 2 : 3;
    ShopLogic.notEnoughtValue = value;
    IF_Menu.Activate( IF_MENU_ID.NOT_ENOUGH_COINS, true );
    
    if( APvDZ_Platform.isShopCoins ) {
      string[] txt = LocalizedTexts.values[16].values[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
      // Same shortfall formula as the other buys, read again from PRICE_SPEC.
      int need = CONST.PRICE_SPEC[ value ] - Upgrade.GetCoins();
      ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.action = IF_ACTION.NOT_ENOUGH_BUY;
      for( int i = 4; i >= 0; i-- ) {
        if( need <= CONST.PRICE_COINS[i] ) {
          ((InterfaceAPvDZ)InputManager.Interface).notEnoughBuy.value = i;

          ShopStat.NotEnough( (STAT_COIN)i );
          
          ((InterfaceAPvDZ)InputManager.Interface).notEnoughText.SetText( txt[0] + need.ToString() + txt[1] + "\n" + txt[2] + CONST.PRICE_COINS[i].ToString() + txt[3]);
        }
      }
    }
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.menuID = fromShop ? IF_MENU_ID.SHOP_CONSUMABLE : IF_MENU_ID.INGAME_CONTINUE;
    ((InterfaceAPvDZ)InputManager.Interface).notEnoughClose.value = fromShop ? -1 : (int)IF_ACTION.CONTINUE_IN_GAME;

    ((InterfaceAPvDZ)InputManager.Interface).ChangeBack( !fromShop );
    
    return false;
  }
  
  /// <summary>
  /// Starts a store purchase. value is an APvDZ_ITEM and is also cast to STAT_COIN for analytics.
  /// </summary>
  static public void BuyCoin ( int value ) {
    ShopStat.TryBuy( (STAT_COIN)value );

    // Unless the not-enough popup is open, the purchase is direct. Any stale group is cleared, so
    // a coin pack just shows its own success.
    if( IF_Menu.activePopup == null || IF_Menu.activePopup.id != IF_MENU_ID.NOT_ENOUGH_COINS ) {
      notEnoughtGroup = 0;
    }

    // If WasUpgrade reports the unlock as done, the store is skipped and BuyCallback gets an
    // immediate success.
    if( value == (int)APvDZ_ITEM.UPGRADE ) {
      notEnoughtGroup = 5;
      bool was = APvDZ_Purchase.WasUpgrade();
      Debug.Log( "APvDZ_Purchase.WasUpgrade() = " + was );
      if( was ) {
        BuyCallback( true, (int)APvDZ_ITEM.UPGRADE );
        return;
      }
    } else if( value >= (int)APvDZ_ITEM.SECRET_1 && value <= (int)APvDZ_ITEM.SECRET_3 ) {
      notEnoughtGroup = 7;
      if( APvDZ_Purchase.WasBought( (APvDZ_ITEM)value ) ) {
        BuyCallback( true, value );
        return;
      }
    }


    if( value == (int)APvDZ_ITEM.DONATE_3 || value == (int)APvDZ_ITEM.DONATE_5 ) {
      notEnoughtGroup = 6;
    }

    // The wait popup stays up until the store answers through BuyCallback.
    IF_Menu.Activate( IF_MENU_ID.BUY_COINS_WAIT, true );
    APvDZ_Purchase.BuyItem( (APvDZ_ITEM)value, BuyCallback );
  }
  
  static public void CloseNotEnough () {
    ShopStat.CloseNotEnough();
  }
  
  static public void RestoreUpgrade ( int notEnoughtGroup ) {
    // Maps the caller's index 0, 1, 2 to groups 1, 2, 0, which picks the screen a failed restore
    // returns to; any other index throws IndexOutOfRangeException.
    ShopLogic.notEnoughtGroup = new int[]{ 1, 2, 0 }[ notEnoughtGroup ];


    IF_Menu.Activate( IF_MENU_ID.BUY_COINS_WAIT, true );
    // Restores the product named by the platform prefix plus ".unlock" and routes the result
    // through BuyCallback as an UPGRADE purchase.
    AppStore.Restore( APvDZ_Platform.prefix + ".unlock", delegate( bool res ) { BuyCallback( res, (int)APvDZ_ITEM.UPGRADE ); } );
  }
  
  /// <summary>
  /// Grants a successful store purchase; it is reached from BuyCallback.
  /// </summary>
  static public void BuyCoins ( int value ) {

    // Unlock and secret items show their own success text and return before the group reset at the
    // end; BuyCallback clears the group afterwards.
    if( value == (int)APvDZ_ITEM.UPGRADE || ( value >= (int)APvDZ_ITEM.SECRET_1 && value <= (int)APvDZ_ITEM.SECRET_3 ) )
    {
      IF_Interface.menuID = IF_MENU_ID.SHOP;
      IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
      ((InterfaceAPvDZ)InputManager.Interface).successBack.menuID = (IF_MENU_ID)( -1 );
      ((InterfaceAPvDZ)InputManager.Interface).successBack.action = ( value == (int)APvDZ_ITEM.UPGRADE ) ? IF_ACTION.HNS : IF_ACTION.BACK_FROM_SECRET_SUCCESS;      
      
      if( value == (int)APvDZ_ITEM.UPGRADE ) {
        ((InterfaceAPvDZ)InputManager.Interface).successText[0].SetText( LocalizedTexts.values[ 56 ].values[ (int)Localization_APvDZ.language ] );
        ((InterfaceAPvDZ)InputManager.Interface).successText[1].SetText( LocalizedTexts.values[ 58 ].values[ (int)Localization_APvDZ.language ] );
      } else {
        ((InterfaceAPvDZ)InputManager.Interface).successText[0].SetText( LocalizedTexts.values[ 69 ].values[ (int)Localization_APvDZ.language ] );
        ((InterfaceAPvDZ)InputManager.Interface).successText[1].SetText( LocalizedTexts.values[ 70 ].values[ (int)Localization_APvDZ.language ] );        
      }
      ((InterfaceAPvDZ)InputManager.Interface).successText[2].SetText( string.Empty );
      
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[0].SetIndex( 3 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[1].SetIndex( 7 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[2].SetIndex( ( value == (int)APvDZ_ITEM.UPGRADE ) ? 11 : 12 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[3].SetIndex( 6 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[4].SetIndex( 1 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[5].SetIndex( 2 );

      // The grant happens only after the popup is filled.
      if( value == (int)APvDZ_ITEM.UPGRADE ) {
        Upgrade.Unlock();
      } else {
        AllLevels.BuySecret();
      }

      return;
    }
    
    // Donations grant nothing here; they only show the success popup with texts 65 and 66 and
    // return to DONAT.
    if( value == (int)APvDZ_ITEM.DONATE_3 || value == (int)APvDZ_ITEM.DONATE_5 )
    {
      IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
      ((InterfaceAPvDZ)InputManager.Interface).successBack.menuID = IF_MENU_ID.DONAT;
      ((InterfaceAPvDZ)InputManager.Interface).successBack.action = (IF_ACTION)(-1);
      
      ((InterfaceAPvDZ)InputManager.Interface).successText[0].SetText( LocalizedTexts.values[ 65 ].values[ (int)Localization_APvDZ.language ] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[1].SetText( LocalizedTexts.values[ 66 ].values[ (int)Localization_APvDZ.language ] );
      ((InterfaceAPvDZ)InputManager.Interface).successText[2].SetText( string.Empty );

      ((InterfaceAPvDZ)InputManager.Interface).successIcon[0].SetIndex( 3 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[1].SetIndex( 7 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[2].SetIndex( 9 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[3].SetIndex( 6 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[4].SetIndex( 1 );
      ((InterfaceAPvDZ)InputManager.Interface).successIcon[5].SetIndex( 2 );
      
      return;
    }

  
    // The same PRICE_COINS entry that the not-enough offer shows is the number of coins added.
    int bPrice = CONST.PRICE_COINS[ value ];
    Upgrade.AddCoins( bPrice );

    // Dispatch on group. 0 shows a plain coin-pack success; 1, 2 and 4 call the original Buy
    // method again, which now spends the new coins and shows its own popup. Anything else, such as
    // group 3, re-sends BUY_CONSUMABLE to the click handler and reopens INGAME_CONTINUE.
    if( ShopLogic.notEnoughtGroup == 0 ) {
      IF_Menu.Activate( IF_MENU_ID.BUY_SUCCESS, true );
      ( (InterfaceAPvDZ)InputManager.Interface ).successBack.menuID = IF_MENU_ID.SHOP_COINS;
      
      // Coin-pack rows start at 21, so pack 2 reads row 23.
      string[] txt = ShopDesc.list[ value + 21 ].description[ (int)Localization_APvDZ.language ].Split(new char[]{'\n'});
      
      ( (InterfaceAPvDZ)InputManager.Interface ).successText[0].SetText( txt[0] );
      ( (InterfaceAPvDZ)InputManager.Interface ).successText[1].SetText( txt[1] );
      ( (InterfaceAPvDZ)InputManager.Interface ).successText[2].SetText( string.Empty );
      
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[0].SetIndex( 3 );
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[1].SetIndex( 7 );
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[2].SetIndex( 10 );
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[3].SetIndex( value );
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[4].SetIndex( 1 );
      ( (InterfaceAPvDZ)InputManager.Interface ).successIcon[5].SetIndex( 2 );
    }
    else if( ShopLogic.notEnoughtGroup == 1 ) {
      BuyPlant( ShopLogic.notEnoughtValue );
    }
    else if( ShopLogic.notEnoughtGroup == 2 ) {
      BuySpec( ShopLogic.notEnoughtValue, true );
    }
    else if( ShopLogic.notEnoughtGroup == 4 ) {
      BuySuper( ShopLogic.notEnoughtValue );
    } 
    else {
      // The click handler may be unset, in which case only the menu is reopened.
      if( IF_Interface.Click != null ) {
        IF_Interface.Click( IF_ACTION.BUY_CONSUMABLE, ShopLogic.notEnoughtValue );
      }
      IF_Menu.Activate( IF_MENU_ID.INGAME_CONTINUE );
    }

    // Cleared only after the dispatch, because the replay above reads the old group.
    ShopLogic.notEnoughtGroup = 0;
    ((InterfaceAPvDZ)InputManager.Interface).ChangeBack( false );
  }


  /// <summary>
  /// Completion for every store purchase and restore: success goes to BuyCoins, and failure shows
  /// the FAIL menu with a back button chosen from notEnoughtGroup.
  /// </summary>
  static public void BuyCallback( bool success, int value ) {
    ShopStat.BuyResult( success );

    if( success ) {
      // A successful store result sets the apvdz_was_cheat preference to 1 before the item is
      // granted.
      PlayerPrefs.SetInt( "apvdz_was_cheat", 1 );
      BuyCoins( value );
    } else 
    {
      IF_Menu.Activate( IF_MENU_ID.FAIL, true );
      
      ( (InterfaceAPvDZ)InputManager.Interface ).failTexts[0].SetText( ( (InterfaceAPvDZ)InputManager.Interface ).failTexts[0].text );
      ( (InterfaceAPvDZ)InputManager.Interface ).failTexts[1].SetText( ( (InterfaceAPvDZ)InputManager.Interface ).failTexts[1].text );
      
      ( (InterfaceAPvDZ)InputManager.Interface ).failBack.popup = false;
      
      // Groups 0, 1/4 and 2 return to the coin, SHOP_DAMAGED and consumable shops, with no action.
      if( ShopLogic.notEnoughtGroup == 0 ) {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SHOP_COINS;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
      }
      else if( ShopLogic.notEnoughtGroup == 1 || ShopLogic.notEnoughtGroup == 4 ) {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SHOP_DAMAGED;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
      }
      else if( ShopLogic.notEnoughtGroup == 2 ) {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SHOP_CONSUMABLE;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
      }
      else if( ShopLogic.notEnoughtGroup == 5 ) {
        // A failed unlock returns to SHOP unless the main menu is active. From the main menu it
        // opens settings through SHOW_SETTINGS with value 1.
        if( IF_Menu.active.id != IF_MENU_ID.MAIN_MENU ) {
          ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SHOP;
          ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
        } else {
          ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SETINGS;
          ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = IF_ACTION.SHOW_SETTINGS;
          ( (InterfaceAPvDZ)InputManager.Interface ).failBack.value = 1;
        }
      }
      else if( ShopLogic.notEnoughtGroup == 6 ) {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.DONAT;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
      }
      else if( ShopLogic.notEnoughtGroup == 7 ) {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.SECRET_LEVELS;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = (IF_ACTION)(-1);
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.popup = true;
      }
      else {
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.menuID = IF_MENU_ID.INGAME_CONTINUE;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.action = IF_ACTION.CONTINUE_IN_GAME;
        ( (InterfaceAPvDZ)InputManager.Interface ).failBack.value = 1;
      }
    }

    // Cleared on both outcomes, after BuyCoins has used it on success.
    ShopLogic.notEnoughtGroup = 0;
  }
}

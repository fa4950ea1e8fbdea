/*
 * Tracks one shop purchase at a time in static fields and logs analytics events whose names embed
 * the enum names of the item and coin pack. Start records where a purchase began and what was
 * bought, and NotEnough and TryBuy note the pack offered or clicked. BuyOK, CloseNotEnough and
 * BuyResult log the outcome and then call Reset.
 */
using UnityEngine;

public class ShopStat {

  static public STAT_START      start   = STAT_START.UNDEFINED;
  static public STAT_ITEM       item    = STAT_ITEM.UNDEFINED;

  static public STAT_COIN       coin    = STAT_COIN.UNDEFINED;
  
  static private void Reset() {
    start   = STAT_START.UNDEFINED;
    item    = STAT_ITEM.UNDEFINED;
    coin    = STAT_COIN.UNDEFINED;
  }

  static public void Start( STAT_START start, STAT_ITEM item ) {
    ShopStat.start = start;
    ShopStat.item  = item;
  }

  static public void BuyOK() {
    // Logs only when no coin pack is recorded. After a coin purchase, BuyResult has already reset
    // the state and the replayed buy calls Start again.
    if( coin == STAT_COIN.UNDEFINED ) {
      if( start == STAT_START.SHOP_1_2 ) { 
        FlurryBinding.LogEvent( "Buy_" + item + "_from_Shop" );
      } 
      if( start == STAT_START.MORE_CHARGES ) {
        FlurryBinding.LogEvent( "Buy_" + item + "_from_More_Charges" );
      }
    }
    Reset();
  }
  
  static public void NotEnough( STAT_COIN coin ) {
    ShopStat.coin = coin;
  }

  static public void CloseNotEnough() {
    if( start == STAT_START.SHOP_1_2 ) {
      FlurryBinding.LogEvent( "Cancel_Buy_Coins_Buy_" + item + "_from_Shop" );
    }
    if( start == STAT_START.MORE_CHARGES ) {
      FlurryBinding.LogEvent( "Cancel_Buy_Coins_Buy_" + item + "_from_More_Charges" );
    }
    Reset();
  }

  static public void TryBuy( STAT_COIN coin ) {
    // With no item purchase started, the click came straight from the coin shop and is marked
    // SHOP_3.
    if( start == STAT_START.UNDEFINED ) {
      start   = STAT_START.SHOP_3;
      ShopStat.coin = coin;
    } else {
      if( start == STAT_START.SHOP_1_2 ) {
        FlurryBinding.LogEvent( "Click_Buy_Coins_Buy_" + item + "_from_Shop" );
      }
      if( start == STAT_START.MORE_CHARGES ) {
        FlurryBinding.LogEvent( "Click_Buy_Coins_Buy_" + item + "_from_More_Charges" );
      }
    }
  }

  static public void BuyResult( bool result ) {
    // Direct coin-shop buys log Buy_ or Fail_ with the pack name unless the pack is PAID. Every
    // other start logs the not-enough variant and, on success, the item the coins were for.
    if( start == STAT_START.SHOP_3 ) {
      if( coin != STAT_COIN.PAID ) {
        if( result ) {                      
          FlurryBinding.LogEvent( "Buy_" + ShopStat.coin + "_from_Shop" );
        } else {
          FlurryBinding.LogEvent( "Fail_Buy_" + ShopStat.coin + "_from_Shop" );
        }
      }
    } else {
      if( result ) {                      
        FlurryBinding.LogEvent( "Buy_" + ShopStat.coin + "_from_Shop_Not_enought" );
      } else {
        FlurryBinding.LogEvent( "Fail_Buy_" + ShopStat.coin + "_from_Shop_Not_enought" );
      }

      if( start == STAT_START.SHOP_1_2 && result ) {
        FlurryBinding.LogEvent( "Buy_Coins_Buy_" + item + "_from_Shop" );
      }
      if( start == STAT_START.MORE_CHARGES && result ) {
        FlurryBinding.LogEvent( "Buy_Coins_Buy_" + item + "_from_More_Charges" );
      }
    }

    Reset();
  }

}

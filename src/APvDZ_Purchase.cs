/*
 * Lists the store product identifiers, each the platform prefix plus a suffix, and passes
 * purchases to the base store wrapper by enum value. Init must run first so that enum values index
 * the right entries in _items.
 */
using UnityEngine;

public class APvDZ_Purchase : AM_Purchase {
		
	static DeferredResultDelegate ac;
	public static void BuyItem( APvDZ_ITEM item, DeferredResultDelegate2 callback ){
		// The enum value is cast to an index into _items, so the enum order must match the array
		// order in Init.
		if( AM_Purchase.BuyItem( (int)item, callback ) != AM_BUY_ERROR.OK )
		{
			// Any refusal by the base class is reported at once as a failed purchase with value
			// -1.
			callback(false, -1);
		}
	}

	public static AM_INIT_ERROR Init(){
		_items = new string[]
		{
			APvDZ_Platform.prefix+".gorstkamonet",
			APvDZ_Platform.prefix+".meshocheksmonetami",
			APvDZ_Platform.prefix+".gorshoksmonetami",
			APvDZ_Platform.prefix+".syndyksmonetami",			
			APvDZ_Platform.prefix+".gorasmonetami",
			APvDZ_Platform.prefix+".donate3",
			APvDZ_Platform.prefix+".donate5",
			APvDZ_Platform.prefix+".unlock",
			APvDZ_Platform.prefix+".secret1",
			APvDZ_Platform.prefix+".secret2",
			APvDZ_Platform.prefix+".secret3",
		};
		
		return AM_Purchase.Init( delegate(bool res) {
			Debug.Log("APvDZ_Purchase Init result:"+res);
		} );
	}
	
	// Вернёт true, если игра была обновлена с версии 0.96, 
	// и старые платные бустеры должны стать бесплатными
	public static bool WasUpgrade(){
		return false;
	}
	
	public static bool WasBought( APvDZ_ITEM item ) {
		return false;
	}
}

/*
 * Wraps AppStore so only one initialization and one purchase can be in flight at a time. A
 * non-null static callback field marks the matching request as still pending. Each field is
 * cleared in AppStore's completion delegate before the caller is notified. BuyItem checks the
 * pending purchase, then the callback, then the initialization state, in that order. It starts
 * initialization itself if no earlier call has succeeded.
 */
using UnityEngine;


public class AM_Purchase {
	public delegate void DeferredResultDelegate( bool result );
	// Purchase result callback delegate
	public delegate void DeferredResultDelegate2( bool result, int value );

	/// <summary>
	/// Filled by the subclass before it calls Init, because AppStore.Init receives this array.
	/// </summary>
	protected static string [] _items;
	
	static bool _wasInit = false;
	static bool _initCallbackWasAdded = false;
	static DeferredResultDelegate _initResultCallback;
	static DeferredResultDelegate2 _purchaseResultCallback;
	
    public static AM_INIT_ERROR Init( DeferredResultDelegate callback )
	{
		if( _wasInit ){
			Debug.Log("AM_Purchase: Has been initializated.");
			return AM_INIT_ERROR.WAS_INIT;
		}
		
		if( _initResultCallback != null ){
			Debug.Log("AM_Purchase: Cannot call Init until previous call has returned success or failure.");
			return AM_INIT_ERROR.INITIALIZING;
		}
		
		_initResultCallback += callback;
		// _wasInit takes the result, so after a failed initialization Init can be called again.
		AppStore.Init( _items, delegate(bool res) { _wasInit = res; _initResultCallback = null; callback(res); } );
		
        return AM_INIT_ERROR.OK;
    }
	
    public static AM_BUY_ERROR BuyItem(int item, DeferredResultDelegate2 callback)
    {
		if( _purchaseResultCallback != null ){
			Debug.LogError( "AM_Purchase: Cannot call BuyItem until previous call has returned success or failure." );
			return AM_BUY_ERROR.NOT_PREVIOUS_COMPLETE;
		}
		
		if (callback == null)
            {
                Debug.LogError( "AM_Purchase: No callback supplied to BuyItem." );
                return AM_BUY_ERROR.NO_CALLBACK;
            }

		// A non-null init callback means AppStore.Init has not reported back yet.
		if( _initResultCallback != null ){
			Debug.LogError( "AM_Purchase: Wasn't initializated." );
			return AM_BUY_ERROR.WASNT_INIT;
		} else if ( !_wasInit ){
			// Starts initialization instead of buying; if it fails, the caller's callback gets
			// (false, -1).
			AM_Purchase.Init( delegate(bool result) {
				if( result )
					_purchaseResultCallback += callback;
				else 
					callback(false, -1);
				} );
			return AM_BUY_ERROR.OK;
		}

		_purchaseResultCallback += callback;

		// The index is not range-checked, so a value outside _items throws.
		string param = _items[item];
		// On success the callback's value is the item index, and on failure it is -1.
		AppStore.Purchase( param, delegate(bool res) { _purchaseResultCallback = null; callback(res, res ? item : -1); } );

        return AM_BUY_ERROR.OK;
    }
}

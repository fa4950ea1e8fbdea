/*
 * Persistent input hub. The first instance survives scene loads and destroys later copies, then
 * sizes the game grid and the orthographic camera from the screen. Each frame it turns the mouse
 * position into world coordinates with the screen centre as origin. A press is offered to the
 * registered InputElementBase objects by priority, and the first to accept is latched; moves,
 * holds and the release then go only to it until Reset drops the latch. Escape goes to the held
 * element or, when none is held, to the interface.
 */
using Object = UnityEngine.Object;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private static InputManager _this;
	public RetinaResource retinaResource;
	/// <summary>
	/// Returns null instead of throwing when no manager exists.
	/// </summary>
	public static IF_Interface Interface
	{
		get
		{
			IF_Interface iF = null;
			if(_this != null)
			{
				iF = _this._interface;
			}

			return iF;
		}
	}
	public IF_Interface _interface;
	public static float pixelSize = 0.02f;

	private Vector2 _dimentions = new Vector2(0,0);
	/// <summary>
	/// Reads through the instance, so it needs a live manager.
	/// </summary>
	public static Vector2 dimentions { get { return _this._dimentions; } }
	private void SetCameraSize()
	{
        // Width and height are swapped when the screen is taller than wide, so the dimensions are
        // always landscape.
        _dimentions.x = Screen.width;
        _dimentions.y = Screen.height;

        if (_dimentions.y > _dimentions.x)
        {
            float temp = _dimentions.y;
            _dimentions.y = _dimentions.x;
            _dimentions.x = temp;
        }

        Debug.Log(_dimentions);

        float aspect = _dimentions.x / _dimentions.y;
        
        if (aspect > 1.35f)
        {
			CONST.CELL_SIZE = new Vector2(_dimentions.x / 12, _dimentions.y / 8);
			pixelSize = 10f / _dimentions.y * 640 / 1000;
		}
		else
		{
			CONST.CELL_SIZE = new Vector2(_dimentions.x / 12.8f, _dimentions.y / 9.6f);
			pixelSize = 10f / _dimentions.y * 768 / 1000;
		}

		// These are the values kept. Cells are a twelfth of the width and an eighth of the height,
		// and pixelSize is 7 divided by the height, so the screen is 7 world units tall. At
		// 1400x700, pixelSize is 0.01 and a cell is 116.7 by 87.5 pixels.
		CONST.CELL_SIZE = new Vector2(_dimentions.x / 12, _dimentions.y / 8);
        pixelSize = 10f / _dimentions.y * 700 / 1000;

        Debug.Log(pixelSize);

		
		// Cell size is now in world units: at 1400x700 it is 1.167 by 0.875, and the radius, the
		// mean of the two sides, is about 1.02.
		CONST.CELL_SIZE *= pixelSize;
		CONST.CELL_RADIUS = 0.5f *(CONST.CELL_SIZE.x + CONST.CELL_SIZE.y);
		CONST.CHARACTER_SIZE_MULTIPLIER = CONST.CELL_RADIUS / 0.8f;
		// Takes an 80 degree angle in cell units and converts it to a screen angle by stretching
		// its tangent with the cell's height-to-width ratio.
		CONST.MAX_ANGLE = Mathf.Atan(CONST.CELL_SIZE.y / CONST.CELL_SIZE.x * Mathf.Tan(Mathf.Deg2Rad * 80)) * Mathf.Rad2Deg;

		// Orthographic size is half the view height; with these values it is 3.5 at any
		// resolution.
		camera.orthographicSize = 0.5f * pixelSize * _dimentions.y;
				
		_interface.Init(_dimentions * pixelSize);
	}

	private void Awake()
	{
		if (_this != null)
		{
			// Any later copy is destroyed at once, so only the first manager keeps running and
			// keeps _this.
			Object.DestroyImmediate(gameObject);
			return;
		}

		// Relies on the language enum order: Chinese and every value after it count as Asian.
		InterfaceAPvDZ.isAsia = Localization_APvDZ.language >= LANGUAGE.CHINESE;

		retinaResource.Init();

		_this = this;
		DontDestroyOnLoad(gameObject);

		APvDZ_Progress.Init();
		if (APvDZ_Platform.isShopCoins)
		{
			APvDZ_Purchase.Init();
		}

		// Runs last, because it passes the screen size in world units to _interface.Init.
		SetCameraSize();
	}

	public void OnDestroy()
	{
		if (_this == this)
		{
			_this = null;
		}
	}

	/// <summary>
	/// Element latched by the last accepted press; null when nothing holds input.
	/// </summary>
	public InputElementBase _processingElement;

	private void Update()
	{
		InputUpdate(Time.deltaTime);
	}
	/// <summary>
	/// Seconds since the last press, move or release; used as the time interval for the release
	/// speed.
	/// </summary>
	private float _deltaTime;
	private void InputUpdate( float deltaTime )
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (_processingElement != null)
			{
				if (_processingElement is IF_ElementSized)
				{
					((IF_ElementSized)_processingElement).ClickEsc();
				}
			}
			else
			{
				_interface.ClickEsc();
			}
		}

		_deltaTime += deltaTime;

		bool toReset = false;
		Vector2 tPosition = Input.mousePosition;
		// Moves the origin to the screen centre, then converts to world units: at 1400x700, the
		// top-right pixel (1400,700) becomes (7, 3.5).
		tPosition -= _dimentions * 0.5f;
		tPosition *= pixelSize;
		if( Input.GetMouseButtonDown(0) )
		{
			StartTouch( 0, tPosition );
			_deltaTime = 0;
		}
		if( Input.GetMouseButton(0) )
		{
			// An unchanged position while the button is held counts as Stay rather than Move, and
			// the timer keeps running.
			if( tPosition != _previousTouchPosition )
			{
				MoveTouch( 0, tPosition, _deltaTime );
				toReset = true;
			}else
			{
				StayTouch( 0, _previousTouchPosition );
			}
		}
		if( Input.GetMouseButtonUp(0) )
		{
			EndTouch( 0, tPosition, _deltaTime );
			toReset = true;
		}

		// Scrolling is passed on only while the button is up, and a zero value is not forwarded.
		if(!Input.GetMouseButton(0))
		{
			float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
			if( scrollWheel < 0f ){
				_interface.ScrollWheel(scrollWheel);
			}else if( scrollWheel > 0f ){
				_interface.ScrollWheel(scrollWheel);
			}
		}

		if( toReset ){
			_deltaTime = 0f;
		}
	}

	private Vector2 _previousTouchPosition = Vector2.zero;

	private int _latchedFingerId = -1;

	private void StartTouch( int fingerId, Vector2 position )
	{
		if( _latchedFingerId < 0 )
		{
			// Lower priority values are asked first, and elements with priority YES or above are
			// never asked. The first non-null Press result is latched, and it may be a different
			// element from the one asked.
			for( byte i = 0; i < (byte)PRIORITY.YES; ++i )
			{
				foreach( InputElementBase element in InputElementBase.all )
				{
					if( (byte)element.priority == i )
					{
						InputElementBase pressed = element.Press(position);
						if( pressed != null )
						{
							_processingElement = pressed;
							_previousTouchPosition = position;
							_latchedFingerId = fingerId;
							return;
						}
					}
				}
			}
		}
	}

	private void MoveTouch( int fingerId, Vector2 position, float deltaTime )
	{
		if( _latchedFingerId == fingerId && _processingElement != null )
		{
			_previousTouchPosition = position;
			_processingElement.Move( position );
		}
	}

	private void StayTouch( int fingerId, Vector2 position )
	{
		if( _latchedFingerId == fingerId && _processingElement != null )
		{
			_previousTouchPosition = position;
			_processingElement.Stay( position );
		}
	}

	private void EndTouch( int fingerId, Vector2 position, float deltaTime )
	{
		if( _latchedFingerId == fingerId && _processingElement)
		{
			// Release speed is the distance since the last recorded position divided by the time
			// since then; zero time gives zero speed. The latch is not cleared here; the base
			// Release clears it through Reset.
			_processingElement.Release( position, deltaTime > 0 ? (position - _previousTouchPosition)/deltaTime : Vector2.zero );
		}
	}

	public static void Reset(InputElementBase element)
	{
		// Only the latched element can clear the latch, so a Reset call from any other element
		// does nothing.
		if(_this != null && _this._processingElement == element)
		{
			_this._latchedFingerId = -1;
			_this._processingElement = null;
		}
	}
}

/*
 * Holds prefabs, materials, shaders and effects assigned in the inspector and exposes them through
 * static properties, so any code can reach them without a reference to the scene object. Awake
 * records the instance and OnDestroy clears it. While no instance exists every property returns
 * null rather than throwing, so callers must handle null before Awake or after destruction.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour {
	public BasePlant[] _plantPrefabs = null;
	public Fertilizer _fertilizerPrefab = null;
	public BaseEnemy[] _enemyPrefabs = null;
	public GoodPilotBase[] _goodPilotBase = null;
	public DefaultBoss[] _bossPrefabs = null;
	public Parachute[] _aeroPrafab = null;
	public Material _mat = null;
	public Shader _burnShader = null;
	public Texture _burnTexture = null;
	public Material _matLine = null;
	public Boom[] _boom = null;
	public GameObject _freeze = null;
	public GameObject _slow = null;
	public GameObject[] _fertelizerEffect = null;
	public ParticleEmitter _burnFX = null;
	public Frog _frog = null;
	public ComicsText _comicsTextPrefab = null;
	public Material _bubleMaterial = null;
	public Material _textMaterial = null;



	/// <summary>
	/// Only one instance is tracked: a second Prefabs waking replaces the first, and destroying
	/// either one sets this to null.
	/// </summary>
	static private Prefabs _this = null;
	public void Awake() {
		_this = this;
	}
	public void OnDestroy() {
		_this = null;
	}
	
	/// <summary>
	/// Each accessor returns the field from the tracked instance, which can still be null or empty
	/// if nothing was assigned in the inspector.
	/// </summary>
	static public BasePlant[] plantPrefabs{
		get{
			return (_this != null?_this._plantPrefabs:null);
		}
	}
	
	static public Fertilizer fertilizerPrefab{
		get{
			return (_this != null?_this._fertilizerPrefab:null);
		}
	}

	static public BaseEnemy[] enemyPrefabs{
		get{
			return (_this != null?_this._enemyPrefabs:null);
		}
	}
	static public GoodPilotBase[] goodPilotBase{
		get{
			return (_this != null?_this._goodPilotBase:null);
		}
	}
	static public DefaultBoss[] bossPrefabs{
		get{
			return (_this != null?_this._bossPrefabs:null);
		}
	}
	static public Parachute[] aeroPrafab{
		get{
			return (_this != null?_this._aeroPrafab:null);
		}
	}
	static public Material mat{
		get{
			return (_this != null?_this._mat:null);
		}
	}
	static public Shader burnShader{
		get{
			return (_this != null?_this._burnShader:null);
		}
	}
	static public Texture burnTexture{
		get{
			return (_this != null?_this._burnTexture:null);
		}
	}

	static public Material matLine{
		get{
			return (_this != null?_this._matLine:null);
		}
	}

	static public Boom[] boom{
		get{
			return (_this != null?_this._boom:null);
		}
	}
	static public GameObject freeze{
		get{
			return (_this != null?_this._freeze:null);
		}
	}
	static public GameObject slow{
		get{
			return (_this != null?_this._slow:null);
		}
	}
	static public GameObject[] fertelizerEffect{
		get{
			return (_this != null?_this._fertelizerEffect:null);
		}
	}
	static public ParticleEmitter burnFX{
		get{
			return (_this != null?_this._burnFX:null);
		}
	}
	static public Frog frog{
		get{
			return (_this != null?_this._frog:null);
		}
	}
	static public ComicsText comicsTextPrefab{
		get{
			return (_this != null?_this._comicsTextPrefab:null);
		}
	}
	static public Material bubleMaterial{
		get{
			return (_this != null?_this._bubleMaterial:null);
		}
	}
	static public Material textMaterial{
		get{
			return (_this != null?_this._textMaterial:null);
		}
	}
}

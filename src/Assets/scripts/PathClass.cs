/*
 * Builds the level's shelves and converts between grid cells and world positions. Generate needs
 * the instance set in Awake. It destroys the previous shelf container and clears the Shelf and
 * Node registries. It then registers and spawns a shelf for each entry in
 * GameLogic.shelfPositions, and calls Node.Analyze last. Grid x runs right and grid y runs down,
 * with grid (5.5, 3.5) at the world origin; the parabola helpers give projectile positions under
 * CONST.GRAVITY.
 */
using UnityEngine;

public class PathClass : MonoBehaviour
{
	private const float D_Y = 40.0f;
	private const float X_ZERO = 5.5f;
	private const float Y_ZERO = 3.5f;
	public GameObject shelfPrefab;
	static private GameObject _container;
 
	static private PathClass _this = null;

	/// <summary>
	/// Registers the logical Shelf first, which adds its nodes, then spawns a visual spanning width
	/// cells. The centre x + 0.5*width - 0.5 works out as follows: x=3, width=2 gives 3.5, the
	/// boundary between cells 3 and 4.
	/// </summary>
	GameObject AddAndSetupShelf(int x,int y,int width)
	{
		Shelf.Add(new Shelf(x,y,width));
		GameObject shelf = (GameObject)Instantiate(shelfPrefab);
		shelf.transform.position = XYToCellBottom(x + 0.5f*width-0.5f,y)+new Vector3(0,-0.7125f*CONST.CELL_SIZE.y,0.9f);
		shelf.transform.localScale = new Vector3(CONST.CELL_SIZE.x*width,CONST.CELL_SIZE.y*0.8f, 1.0f);
		shelf.transform.parent = _container.transform;

		// Two quads per cell, each with vertices bottom-left, top-left, top-right, bottom-right;
		// local x spans -0.5 to 0.5, so the transform's x scale stretches the mesh to width cells.
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[width*2*4];
		Vector2[] uv = new Vector2[width*2*4];
		int[] triangles = new int[width*2*6];

		float topPos = 1;
		float bottomPos = 0;
		float sX = 1.0f/(width*2);
		for (int i=0;i<width*2;i++)
		{
			// The end quads reach 0.2 of a quad past the edges, so the shelf overhangs slightly.
			// Each end picks one of two end tiles at random, and each right-end tile is the mirror
			// of a left-end one.
			if (i==0)
			{
				vertices[i*4]=new Vector3((i-0.2f)*sX-0.5f,bottomPos,0);
				vertices[i*4+1]=new Vector3((i-0.2f)*sX-0.5f,topPos,0);
				vertices[i*4+2]=new Vector3((i+1.00f)*sX-0.5f,topPos,0);
				vertices[i*4+3]=new Vector3((i+1.00f)*sX-0.5f,bottomPos,0);

				if (Random.value > 0.5f)
				{
					uv[i*4+0] = new Vector2(0.0f,0.5f);
					uv[i*4+1] = new Vector2(0.0f,1.0f);
					uv[i*4+2] = new Vector2(0.5f-0.125f,1.0f);
					uv[i*4+3] = new Vector2(0.5f-0.125f,0.5f);
				} else
				{
					uv[i*4+0] = new Vector2(1.0f,0.0f);
					uv[i*4+1] = new Vector2(1.0f,0.5f);
					uv[i*4+2] = new Vector2(0.5f+0.125f,0.5f);
					uv[i*4+3] = new Vector2(0.5f+0.125f,0.0f);
				}
			} else if (i==width*2-1)
			{
				vertices[i*4]=new Vector3((i+0.00f)*sX-0.5f,bottomPos,0);
				vertices[i*4+1]=new Vector3((i+0.00f)*sX-0.5f,topPos,0);
				vertices[i*4+2]=new Vector3((i+1.20f)*sX-0.5f,topPos,0);
				vertices[i*4+3]=new Vector3((i+1.20f)*sX-0.5f,bottomPos,0);

				if (Random.value > 0.5f)
				{
					uv[i*4+0] = new Vector2(0.5f+0.125f,0.0f);
					uv[i*4+1] = new Vector2(0.5f+0.125f,0.5f);
					uv[i*4+2] = new Vector2(1.0f,0.5f);
					uv[i*4+3] = new Vector2(1.0f,0.0f);
				} else
				{
					uv[i*4+0] = new Vector2(0.5f-0.125f,0.5f);
					uv[i*4+1] = new Vector2(0.5f-0.125f,1.0f);
					uv[i*4+2] = new Vector2(0.0f,1.0f);
					uv[i*4+3] = new Vector2(0.0f,0.5f);
				}
			} else
			{
				vertices[i*4]=new Vector3( (i+0)*sX-0.5f,bottomPos,0);
				vertices[i*4+1]=new Vector3((i+0)*sX-0.5f,topPos,0);
				vertices[i*4+2]=new Vector3((i+1)*sX-0.5f,topPos,0);
				vertices[i*4+3]=new Vector3((i+1)*sX-0.5f,bottomPos,0);

				// Middle quads pick one of four tiles. uvN 0 and 1 come from the top half at u
				// 0.375–0.6875 and 0.6875–1.0, and uvN 2 and 3 from the bottom half at u 0–0.3125
				// and 0.3125–0.625. A second coin flip mirrors the tile by swapping its left and
				// right u.
				int uvN = Mathf.FloorToInt(Random.value*4);

				if (Random.value > 0.5f)
				{
					uv[i*4+0] = new Vector2(uvN*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?0.5f:0);
					uv[i*4+1] = new Vector2(uvN*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?1:0.5f);
					uv[i*4+2] = new Vector2((uvN+1)*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?1:0.5f);
					uv[i*4+3] = new Vector2((uvN+1)*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?0.5f:0);

				} else
				{
					uv[i*4+0] = new Vector2((uvN+1)*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?0.5f:0);
					uv[i*4+1] = new Vector2((uvN+1)*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?1:0.5f);
					uv[i*4+2] = new Vector2(uvN*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?1:0.5f);
					uv[i*4+3] = new Vector2(uvN*0.625f/2+(uvN<2?0.5f-0.125f:-0.5f-0.125f),uvN<2?0.5f:0);
				}
			}
			// Two triangles share the 0–2 diagonal, wound the same way for every quad so all face
			// one direction.
			triangles[i*6+0]=i*4+0;
			triangles[i*6+1]=i*4+1;
			triangles[i*6+2]=i*4+2;
			triangles[i*6+3]=i*4+2;
			triangles[i*6+4]=i*4+3;
			triangles[i*6+5]=i*4+0;
		}

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;

		shelf.GetComponent<MeshFilter>().mesh = mesh;
		return shelf;
	}

	public void Awake()
	{
		// Static methods reach the instance through this, so Generate returns false until Awake
		// has run.
		_this = this;
	}

	public void OnDestroy()
	{
		_this = null;
	}

	static public void Clear()
	{
		if (_this==null) return;
		if (_container!=null)
			Destroy(_container);
	}

	static public bool Generate()
	{
		if (_this==null) return false;
		Clear();
		// All shelf objects go under this one container so Clear removes them by destroying it.
		_container = new GameObject("Shelfs");
		_container.transform.parent = _this.transform;
		Shelf.Clear();
		Node.Clear();
		foreach(ShelfPosition sp in GameLogic.shelfPositions)
		{
			_this.AddAndSetupShelf(sp.x,sp.y,sp.width);
		}
		// Runs only after every shelf, including those Shelf.Add seeds on its first call, has
		// added its nodes.
		Node.Analyze();
		return true;
	}

	public void Update()
	{
	}

	//Cell{
	static public Vector3 NodeToCellCenter(Node node)
	{
		return new Vector3(XToCellCenterX(node.x),YToCellCenterY(node.y),0);
	}
	
	static public Vector3 NodeToCellBottom(Node node)
	{
		return new Vector3(XToCellCenterX(node.x),YToCellBottomY(node.y),0);
	}

	static public Vector3 XYToCellCenter(float x,float y)
	{
		return new Vector3(XToCellCenterX(x),YToCellCenterY(y),0);
	}

	static public Vector3 XYToCellBottom(float x,float y)
	{
		return new Vector3(XToCellCenterX(x),YToCellBottomY(y),0);
	}


	static public float XToCellLeftX(float x)
	{
		return XToCellCenterX(x - 0.5f);
	}

	/// <summary>
	/// Grid x 5.5 maps to world 0; x=7 gives (7-5.5) = 1.5 cell widths.
	/// </summary>
	static public float XToCellCenterX(float x)
	{
		return (x-X_ZERO)*CONST.CELL_SIZE.x;
	}

	static public float XToCellRightX(float x)
	{
		return XToCellCenterX(x + 0.5f);
	}


	/// <summary>
	/// Grid y grows downward while world y grows upward, so the bottom edge is y+0.5: y=4 has its
	/// centre at -0.5 and its bottom at -1.0 cell heights.
	/// </summary>
	static public float YToCellBottomY(float y)
	{
		return YToCellCenterY (y+0.5f);
	}

	static public float YToCellCenterY(float y)
	{
		return (Y_ZERO-y)*CONST.CELL_SIZE.y;
	}

	static public float YToCellTopY(float y)
	{
		return YToCellCenterY (y-0.5f);
	}


	static public float CellCenterXToX(float x)
	{
		return X_ZERO+x/CONST.CELL_SIZE.x;
	}
	
	static public float CellCenterYToY(float y)
	{
		return Y_ZERO-y/CONST.CELL_SIZE.y;
	}
	//}Cell

	//Parabola
	static public Vector3 CalculatePositionParabola(Vector3 startPosition,Vector3 startVelocity,float time)
	{
		// Constant-acceleration position p0 + v*t + 0.5*g*t²; CalculatePositionLine is the same
		// without gravity.
		Vector3 offset = (startVelocity+0.5f*CONST.GRAVITY*time)*time;
		return startPosition+offset;
	}
	
	static public Vector3 CalculatePositionLine(Vector3 startPosition,Vector3 startVelocity,float time)
	{
		Vector3 offset = startVelocity*time;
		return startPosition+offset;
	}
	//}Parabola
}

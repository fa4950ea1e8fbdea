/*
 * Builds an interface element's visible mesh from textured quads. Init lays out the element,
 * attaches a MeshFilter and MeshRenderer when a material is set, and sets texel-to-UV factors.
 * Callers then run CreateMesh, fill quads with Set1x1MeshPart and commit with AssignMesh, or use
 * the 1x1, 3x1, 1x3 and 3x3 helpers that do all three. The sliced helpers size the outer pieces
 * from the rect minus stretchSize and stretch the texture's middle across the gap between them.
 * SetColor later retints every vertex of the committed mesh.
 */
using UnityEngine;

public class IF_ElementVisible : IF_ElementSized
{
	public Material material;
	
	protected Mesh 			_mesh;
	protected Vector3[] 	_vertices;
	protected Color[] 		_colors;
	protected Vector2[] 	_uv;
	protected int[] 		_triangles;
			
	protected MeshFilter   	_meshFilter;
	protected MeshRenderer 	_meshRenderer;
	
	public Color color = Color.white;
	
	/// <summary>
	/// Turns texture rects given in texels into 0..1 UV; it stays 1 when there is no texture, so
	/// rects are then read as UV directly.
	/// </summary>
	protected Vector2 		_mulUV = Vector3.one;
	
	public override void Init(Vector2 center, Vector2 size, int depth)
	{
		base.Init(center, size, depth);
		
		if (material != null)
		{
			AddMeshFilterAndRenderer();
			
			if(material.mainTexture != null)
			{
				_mulUV.x = 1f / material.mainTexture.width;
				_mulUV.y = 1f / material.mainTexture.height;
				
				// For a texture named atlas_buttons the factor is doubled, so one rect unit covers
				// two texels: on a 512-wide texture x=64 maps to u=0.25.
				if(material.mainTexture.name == "atlas_buttons")
				{
					_mulUV.x *= 2;
					_mulUV.y *= 2;
				}
			}
		}
	}
	
	protected void AddMeshFilterAndRenderer()
	{
		// _meshFilter serves as the done flag, so repeated Init calls add no further components.
		if (_meshFilter != null)
		{
			return;
		}
		
		_meshFilter = GetComponent<MeshFilter>();
		if (_meshFilter == null)
		{
			_meshFilter = gameObject.AddComponent<MeshFilter>();
		}

		_meshRenderer = GetComponent<MeshRenderer>();
		if (renderer == null)
		{
			_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		_meshRenderer.sharedMaterial = material;
	}
	
	protected void CreateMesh(int vertexCount, int triangleCount)
	{
		// The mesh object is reused across rebuilds, while the arrays are reallocated to the new
		// counts; triangleCount is a count of indices, six per quad.
		if (_mesh == null)
		{
			_mesh = new Mesh();
		}
		else
		{
			_mesh.Clear();
		}
		
		_vertices 	= new Vector3[vertexCount];
		_colors 	= new Color[vertexCount];
		_uv 		= new Vector2[vertexCount];
		_triangles 	= new int[triangleCount];
	}
	
	protected void Set1x1MeshPartVertices(Rect rect, float depth, int vertexOffset)
	{
		// Rect y grows downward and is negated here, so vertex 0 is bottom-left, 1 top-left, 2
		// top-right and 3 bottom-right.
		_vertices[vertexOffset]		= new Vector3(rect.xMin, -rect.yMax, depth);
		_vertices[vertexOffset + 1] = new Vector3(rect.xMin, -rect.yMin, depth);
		_vertices[vertexOffset + 2]	= new Vector3(rect.xMax, -rect.yMin, depth);
		_vertices[vertexOffset + 3]	= new Vector3(rect.xMax, -rect.yMax, depth);
	}
	
	protected void Set1x1MeshPartUV(Rect textureRect, int vertexOffset)
	{
		if (_uv == null)
		{
			return;
		}
					
		Rect textureRectUV = new Rect(textureRect.x * _mulUV.x, textureRect.y * _mulUV.y, textureRect.width * _mulUV.x, textureRect.height * _mulUV.y);
		// V is flipped with 1 - y so texture rects are also measured from the top; on a 256-wide
		// texture, x=64 with width 32 gives u from 0.25 to 0.375.
		_uv[vertexOffset]		= new Vector2(textureRectUV.xMin, 1f - textureRectUV.yMax);
		_uv[vertexOffset + 1]	= new Vector2(textureRectUV.xMin, 1f - textureRectUV.yMin);
		_uv[vertexOffset + 2]	= new Vector2(textureRectUV.xMax, 1f - textureRectUV.yMin);
		_uv[vertexOffset + 3]	= new Vector2(textureRectUV.xMax, 1f - textureRectUV.yMax);
	}
	
	protected void Set1x1MeshPart(Rect textureRect, Color color, float depth, Rect rect, 
		int vertexOffset, int triangleOffset)
	{
		Set1x1MeshPartVertices(rect, depth, vertexOffset);
		
		_colors[vertexOffset] 		= color;
		_colors[vertexOffset + 1] 	= color;
		_colors[vertexOffset + 2] 	= color;
		_colors[vertexOffset + 3]	= color;
		
		Set1x1MeshPartUV(textureRect, vertexOffset);
			
		// Triangles 0-1-2 and 2-3-0 cover the quad, clockwise with x right and y up.
		_triangles[triangleOffset]		= vertexOffset;		
		_triangles[triangleOffset + 1]	= vertexOffset + 1;		
		_triangles[triangleOffset + 2]	= vertexOffset + 2;		
		_triangles[triangleOffset + 3]	= vertexOffset + 2;	
		_triangles[triangleOffset + 4]	= vertexOffset + 3;		
		_triangles[triangleOffset + 5]	= vertexOffset + 0;	
	}

	protected void AssignMesh()
	{
		if (_mesh == null)
		{
			return;
		}
		
		_mesh.vertices	= _vertices;
		_mesh.colors	= _colors;
		_mesh.uv		= _uv;
		// Triangles are assigned after vertices so each index refers to an existing vertex of the
		// cleared mesh; bounds are recomputed because positions changed.
		_mesh.triangles = _triangles;
		_mesh.RecalculateBounds();
		
		
		if (_meshFilter != null)
		{
			_meshFilter.mesh = _mesh;
		}
	}
	
	protected void Create1x1Mesh(Rect textureRect, Color color, float depth, Rect rect)
	{
		CreateMesh(4, 6);
		Set1x1MeshPart(textureRect, color, depth, rect, 0, 0);
		AssignMesh();
	}
	
	protected void Create3x1Mesh(Rect textureRect, float center, float centerSize, 
		Color color, float depth, Rect rect, float stretchSize)
	{
		// Two end quads, vertices 0-3 on the left and 4-7 on the right, plus a middle quad at
		// indices 6-11 built from their inner edges.
		CreateMesh(8, 6 + 6 + 6);
		
		Rect textureRectSize = textureRect;
		textureRectSize.width *= center - 0.5f* centerSize;
		Rect rectSize = rect;
		// Example: width 100, stretchSize 20, center 0.5, centerSize 0.2: each end is 80*0.4 = 32
		// wide, leaving 36 in the middle, which shows the texture's central 20%.
		rectSize.width = (rect.width - stretchSize)*(center - 0.5f* centerSize);
		Set1x1MeshPart(textureRectSize, color, depth, rectSize, 0, 0);
		
		// Joins vertices 3 and 2 (left quad's right edge) to 5 and 4 (right quad's left edge);
		// these carry the UVs of the slice edges, so the middle slice is stretched.
		_triangles[6] = 3; _triangles[7] = 2; _triangles[8]  = 5; 
		_triangles[9] = 5; _triangles[10] = 4; _triangles[11] = 3; 
		
		Rect textureRectSize1 = textureRect;
		textureRectSize1.width *= 1f - (center + 0.5f* centerSize);
		textureRectSize1.x = textureRect.xMax - textureRectSize1.width;
		
		Rect rectSize1 = rect;
		rectSize1.width = (rect.width - stretchSize)*(1f - (center + 0.5f* centerSize));
		rectSize1.x = rect.xMax - rectSize1.width;
		Set1x1MeshPart(textureRectSize1, color, depth, rectSize1, 4, 12);
		
		AssignMesh();
	}
	
	protected void Create1x3Mesh(Rect textureRect, float center, float centerSize, 
		Color color, float depth, Rect rect, float stretchSize)
	{
		CreateMesh(8, 6 + 6 + 6);
		
		Rect textureRectSize = textureRect;
		textureRectSize.height *= center - 0.5f* centerSize;
		Rect rectSize = rect;
		rectSize.height = (rect.height - stretchSize)*(center - 0.5f* centerSize);
		Set1x1MeshPart(textureRectSize, color, depth, rectSize, 0, 0);
		
		// The top piece's bottom edge (0, 3) is joined to the bottom piece's top edge (5, 6).
		_triangles[6] = 5; _triangles[7] = 0; _triangles[8] = 3; 
		_triangles[9] = 3; _triangles[10] = 6; _triangles[11] = 5; 
		
		Rect textureRectSize1 = textureRect;
		textureRectSize1.height *= 1f - (center + 0.5f* centerSize);
		textureRectSize1.y = textureRect.yMax - textureRectSize1.height;
		
		Rect rectSize1 = rect;
		rectSize1.height = (rect.height - stretchSize)*(1f - (center + 0.5f* centerSize));
		rectSize1.y = rect.yMax - rectSize1.height;
		Set1x1MeshPart(textureRectSize1, color, depth, rectSize1, 4, 12);
		
		AssignMesh();
	}
	
	
	protected void Create3x3Mesh(Rect textureRect, Vector2 center, Vector2 centerSize, 
		Color color, float depth, Rect rect, Vector2 stretchSize, bool hole)
	{
		// Corner quads use vertices 0-3 top-left, 4-7 top-right, 8-11 bottom-left and 12-15
		// bottom-right; edge strips and center reuse their inner vertices, so hole only drops the
		// last six indices.
		CreateMesh(16, (hole? 48 : 54));

        //0 1 2
        //3 4 5
        //6 7 8
        
		Rect textureRect0 		= textureRect;
		textureRect0.width 		*= center.x - centerSize.x*0.5f;
		textureRect0.height 	*= center.y - centerSize.y*0.5f;
		Rect rectSize0 			= rect;
		rectSize0.width 		= (rect.width - stretchSize.x)*(center.x - centerSize.x*0.5f);
		rectSize0.height 		= (rect.height - stretchSize.y)*(center.y - centerSize.y*0.5f);
		Set1x1MeshPart(textureRect0, color, depth, rectSize0, 0, 0);
		
		Rect textureRect1 		= textureRect;
		textureRect1.width 		*= 1f - (center.x + centerSize.x*0.5f);
		textureRect1.x 			= textureRect.xMax - textureRect1.width;
		textureRect1.height 	*= center.y - centerSize.y*0.5f;
		Rect rectSize1 			= rect;
		rectSize1.width 		= (rect.width - stretchSize.x)*(1f - (center.x + centerSize.x*0.5f));
		rectSize1.x 			= rect.xMax - rectSize1.width;
		rectSize1.height 		= (rect.height - stretchSize.y)*(center.y - centerSize.y*0.5f);
		Set1x1MeshPart(textureRect1, color, depth, rectSize1, 4, 6 + 0);
		
		Rect textureRect2 		= textureRect;
		textureRect2.width 		*= center.x - centerSize.x*0.5f;
		textureRect2.height 	*= 1f - (center.y + centerSize.y*0.5f);
		textureRect2.y 			= textureRect.yMax - textureRect2.height;
		Rect rectSize2 			= rect;
		rectSize2.width 		= (rect.width - stretchSize.x)*(center.x - centerSize.x*0.5f);
		rectSize2.height 		= (rect.height - stretchSize.y)*(1f - (center.y + centerSize.y*0.5f));
		rectSize2.y 			= rect.yMax - rectSize2.height;		
		Set1x1MeshPart(textureRect2, color, depth, rectSize2, 8, 12);

		Rect textureRect3 		= textureRect;
		textureRect3.width 		*= 1f - (center.x + centerSize.x*0.5f);
		textureRect3.x 			= textureRect.xMax - textureRect3.width;
		textureRect3.height 	*= 1f - (center.y + centerSize.y*0.5f);
		textureRect3.y 			= textureRect.yMax - textureRect3.height;
		Rect rectSize3 			= rect;
		rectSize3.width 		= (rect.width - stretchSize.x)*(1f - (center.x + centerSize.x*0.5f));
		rectSize3.x 			= rect.xMax - rectSize3.width;
		rectSize3.height	 	= (rect.height - stretchSize.y)*(1f - (center.y + centerSize.y*0.5f));
		rectSize3.y 			= rect.yMax - rectSize3.height;
		Set1x1MeshPart(textureRect3, color, depth, rectSize3, 12, 18);
		
		
		// Strips in order: top (24-29), left (30-35), bottom (36-41), right (42-47); the optional
		// center (48-53) joins the inner corners 10, 3, 4 and 13.
		_triangles[24] = 3;	_triangles[25] = 2;	_triangles[26] =  5;
		_triangles[27] = 5;	_triangles[28] = 4;	_triangles[29] =  3;
		
		_triangles[30] = 9;	_triangles[31] = 0;	_triangles[32] =  3;
		_triangles[33] = 3;	_triangles[34] = 10;_triangles[35] =  9;
		
		_triangles[36] = 11;_triangles[37] = 10;_triangles[38] = 13;
		_triangles[39] = 13;_triangles[40] = 12;_triangles[41] = 11;
		
		_triangles[42] = 13;_triangles[43] = 4;	_triangles[44] =  7;
		_triangles[45] =  7;_triangles[46] = 14;_triangles[47] = 13;
		
		if (!hole)
		{
			_triangles[48] = 10; _triangles[49] = 3; _triangles[50] =  4;
			_triangles[51] =  4; _triangles[52] = 13;_triangles[53] =  10;
		}
		
		AssignMesh();
	}
	
	public void SetColor(Color color)
	{
		// Does nothing before a mesh is built; the color field is left unchanged, so
		// SetColor(color) restores the base tint.
		if (_colors == null || _mesh == null)
		{
			return;
		}
		
		for (int i = 0; i < _colors.Length; i++)
		{
			_colors[i] = color;
		}
		// Only colors are reassigned; positions, UVs and triangles stay as they were.
		_mesh.colors = _colors;
	}
}

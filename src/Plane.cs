/*
 * Builds one quad mesh in Awake, placing it at meshRect in the local XY plane with texture
 * coordinates from uvRect. ExecuteInEditMode makes it build in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Plane : MonoBehaviour {
	
	public Rect meshRect;
	public Rect uvRect;

	public void Awake () {
		Vector3[] vertices = new Vector3[]{
			new Vector3(meshRect.xMin, meshRect.yMin, 0),

			new Vector3(meshRect.xMax, meshRect.yMin, 0),

			new Vector3(meshRect.xMax, meshRect.yMax, 0),

			new Vector3(meshRect.xMin, meshRect.yMax, 0),
			};
        Vector2[] uv = new Vector2[]{
				new Vector2(uvRect.xMin, uvRect.yMin),
				new Vector2(uvRect.xMax, uvRect.yMin),
				new Vector2(uvRect.xMax, uvRect.yMax),
				new Vector2(uvRect.xMin, uvRect.yMax),
			};
		
        MeshFilter filter = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
		mesh.uv = uv;
        // Corners are numbered 0 bottom-left, 1 bottom-right, 2 top-right and 3 top-left; both
        // triangles wind clockwise as seen from negative z.
        mesh.triangles = new int[]{0,3,2, 2,1,0};
        filter.mesh = mesh;
	}

	void Update () {
	
	}
}

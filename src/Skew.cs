using UnityEngine;

/// <summary>
/// Sways vertices 1 and 2 of this object's own mesh copy around x = ±0.5. The sway is a sine of the
/// given amplitude that repeats every 2*period seconds, with each instance at a random phase.
/// </summary>
public class Skew : MonoBehaviour {
	public float amplitude = 0.01f;
	public float period = 0.1f;
	float _phase;
	Mesh _mesh;
	Vector3 []_vertices;
	
	void Start(){
		_mesh = GetComponent<MeshFilter>().mesh;
		_vertices = _mesh.vertices;
		_phase = 2 * Mathf.PI * Random.value;
	}
	
	void Update () {
		float shift = amplitude * Mathf.Sin( Time.fixedTime * Mathf.PI / period + _phase );
		_vertices[1].x = 0.5F + shift;
		_vertices[2].x = -0.5F + shift;
		_mesh.vertices = _vertices;
	}
}

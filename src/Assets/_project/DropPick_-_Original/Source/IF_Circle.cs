/*
 * Builds a rectangular radial-fill mesh. A wedge in fillColor sweeps from the top edge toward the
 * left and around to a point on the border set by fill, and the rest is drawn in the base colour.
 * Every SetFill rebuilds the whole ten-vertex, seven-triangle mesh, and Init must run first so
 * that _depth is set.
 */
using System.Collections;
using UnityEngine;

public class IF_Circle : IF_ElementVisible {

  public float fill;
  public Color fillColor = Color.red;

  public Rect rect = new Rect ();
  private float _depth;
  
  public override void Init (Vector2 center, Vector2 size, int depth) {
    base.Init (center, size, depth);
    _depth = (depth - offset)*0.1f;

    SetFill (fill);
  }

  /// <summary>
  /// The parameter hides the public fill field, which this method leaves unchanged.
  /// </summary>
  public void SetFill (float fill) {

    fill = Mathf.Clamp (fill, 0, 1);
    CreateMesh (10, 21);

    Vector3[] pos = new Vector3 [7];

    pos[0] = new Vector3 (_center.x, -_center.y, _depth);
    pos[1] = new Vector3 (_center.x, -_center.y + size.y*0.5f, _depth);
    pos[2] = new Vector3 (_center.x - size.x*0.5f, -_center.y + size.y*0.5f, _depth);
    pos[3] = new Vector3 (_center.x - size.x*0.5f, -_center.y - size.y*0.5f, _depth);
    pos[4] = new Vector3 (_center.x + size.x*0.5f, -_center.y - size.y*0.5f, _depth);
    pos[5] = new Vector3 (_center.x + size.x*0.5f, -_center.y + size.y*0.5f, _depth);
    // Unit direction for the fill angle: fill 0 points up, 0.25 points left and 0.5 points down.
    pos[6] = new Vector3 (-Mathf.Sin (fill*2*Mathf.PI), Mathf.Cos (fill*2*Mathf.PI), _depth);

    // Projects the direction onto the rectangle border: onto a side edge when |x|/w >= |y|/h,
    // otherwise onto the top or bottom edge. For a square with fill 0.125 the two sides are equal,
    // and the point lands on the top-left corner.
    if (Mathf.Abs (pos[6].x)*size.y >= size.x*Mathf.Abs (pos[6].y)) pos[6]*= size.x*0.5f/Mathf.Abs (pos[6].x);
    else pos[6]*= size.y*0.5f/Mathf.Abs (pos[6].y);

    pos[6].x+= _center.x;
    pos[6].y-= _center.y;
    pos[6].z = _depth;

    // Counts the corners the sweep has passed: fill 0.1 gives 0, fill 0.2 gives 1 and fill 1 gives
    // 4.
    int n = (int) Mathf.Ceil ((fill - 0.125f)*4);

    Color color2 = fill < 1 ? fillColor : color;
    
    // Vertices 0 and 1 share the centre and vertices 8 and 9 share the sweep point, so filled and
    // unfilled triangles can carry different colours at the same positions.
    _vertices[0] = pos[0];
    _colors[0] = color;
    _vertices[1] = pos[0];
    _colors[1] = color2;
    _vertices[2] = pos[1];
    _colors[2] = color2;
    _vertices[3] = pos[2];
    _colors[3] = n >= 1 ? color2 : color;
    _vertices[4] = pos[3];
    _colors[4] = n >= 2 ? color2 : color;
    _vertices[5] = pos[4];
    _colors[5] = n >= 3 ? color2 : color;
    _vertices[6] = pos[5];
    _colors[6] = n >= 4 ? color2 : color;
    _vertices[7] = pos[1];
    _colors[7] = n >= 5 ? color2 : color;
    _vertices[8] = pos[6];
    _colors[8] = color2;
    _vertices[9] = pos[6];
    _colors[9] = color;
    
    // The region's x switches between two fixed columns depending on whether fill has reached 1;
    // its y and size come from rect.
    Rect r = new Rect ((fill < 1 ? 424 : 564)*_mulUV.x, rect.y*_mulUV.y, rect.width*_mulUV.x, rect.height*_mulUV.y);
    // uv[6] maps the sweep point to the same relative spot inside the region.
    Vector2[] uv = new Vector2[] {
      new Vector2 (r.xMin, 1 - r.yMin),
      new Vector2 (r.xMin, 1 - r.yMax),
      new Vector2 (r.xMax, 1 - r.yMax),
      new Vector2 (r.xMax, 1 - r.yMin),
      new Vector2 (r.center.x, 1 - r.center.y),
      new Vector2 (r.center.x, 1 - r.yMin),
      new Vector2 (r.center.x + r.width*(pos[6].x - _center.x)/size.x, 1 - (r.center.y - r.height*(pos[6].y + _center.y)/size.y))};
    
    _uv[0] = uv[4];
    _uv[1] = uv[4];
    _uv[2] = uv[5];
    _uv[3] = uv[0];
    _uv[4] = uv[1];
    _uv[5] = uv[2];
    _uv[6] = uv[3];
    _uv[7] = uv[5];
    _uv[8] = uv[6];
    _uv[9] = uv[6];
    
    ArrayList list = new ArrayList ();

    // Lists border vertices 2 to 7 in sweep order, with 8 and 9 inserted after the n-th. For n 0
    // this gives 2,8,9,3,4,5,6,7.
    for (int i = 0; i < 6; i++) {
      list.Add (i + 2);
      if (i == n) {
        list.Add (8);
        list.Add (9);
      }
    }

    // Triangle i joins a centre vertex with list[i+1] and list[i]. Triangles up to n use vertex 1
    // and the fill colour, the one between 8 and 9 is flat, and the rest use vertex 0.
    for (int i = 0; i < 7; i++) {
      bool filled = i <= n;
      _triangles[i*3] = filled ? 1 : 0;
      _triangles[i*3 + 1] = (int) list[i + 1];
      _triangles[i*3 + 2] = (int) list[i];
    }

    AssignMesh ();
  }
}

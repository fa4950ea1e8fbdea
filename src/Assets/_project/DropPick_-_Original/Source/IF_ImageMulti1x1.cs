/*
 * Shows one of several texture regions on a single quad, chosen by index.
 */
using UnityEngine;

public class IF_ImageMulti1x1 : IF_ElementVisible {
	
  public Rect[] rect;
  public int index;

  public override void Init (Vector2 center, Vector2 size, int depth) {
    
    base.Init (center, size, depth);
    
    Create1x1Mesh (rect[index], color, (depth - offset)*0.1f, new Rect (_center.x - this.size.x*0.5f, _center.y - this.size.y*0.5f, this.size.x, this.size.y));
  }
  
  /// <summary>
  /// Rewrites only the UVs of the quad that starts at vertex 0. value must be a valid index into
  /// rect.
  /// </summary>
  public void SetIndex (int value) {
    index = value;
    Set1x1MeshPartUV (rect[index], 0);
    AssignMesh ();
  }
}

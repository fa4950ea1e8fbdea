/*
 * Uses the same nine-slice setup as IF_Image3x3, but with a zero centre size and the hole flag set
 * to true. stretchSize is again scaled in place on each Init.
 */
using UnityEngine;

public class IF_Image3x3Hole : IF_ElementVisible {

  public Rect rect = new Rect ();
  public Vector2 center = new Vector2 (0.5f, 0.5f);
  public Vector2 stretchSize = Vector2.zero;
  
  public override void Init (Vector2 center, Vector2 size, int depth) {
    
    stretchSize *= IF_ElementSized.MAGIC_NUMBER;
    
    base.Init (center, size, depth);
    
    Create3x3Mesh (rect, this.center, Vector2.zero, color, (depth - offset)*0.1f, new Rect (_center.x - this.size.x*0.5f, _center.y - this.size.y*0.5f, this.size.x, this.size.y), stretchSize, true);
  }
}

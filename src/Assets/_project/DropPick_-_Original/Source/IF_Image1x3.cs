/*
 * Draws a three-part stretched image from rect, split around center with centerSize.
 */
using UnityEngine;

public class IF_Image1x3 : IF_ElementVisible {

  public Rect rect = new Rect ();
  public float center = 0.5f;
  public float centerSize;
  public float stretchSize;
  
  public override void Init (Vector2 center, Vector2 size, int depth) {
    
    // Scales the field in place, so every Init call multiplies it again.
    stretchSize *= IF_ElementSized.MAGIC_NUMBER;
    
    base.Init (center, size, depth);
    
    Create1x3Mesh (rect, this.center, centerSize, color, (depth - offset)*0.1f, new Rect (_center.x - this.size.x*0.5f, _center.y - this.size.y*0.5f, this.size.x, this.size.y), stretchSize);
  }
}

/*
 * Draws a three-part stretched image. SetNewWidth can later resize it by moving one end's
 * vertices.
 */
using UnityEngine;

public class IF_Image3x1 : IF_ElementVisible {

  public Rect rect = new Rect ();
  public float center = 0.5f;
  public float centerSize;
  public float stretchSize;
  
  public override void Init (Vector2 center, Vector2 size, int depth) {
    
    stretchSize *= IF_ElementSized.MAGIC_NUMBER;
    
    base.Init (center, size, depth);
    
    Create3x1Mesh (rect, this.center, centerSize, color, (depth - offset)*0.1f, new Rect (_center.x - this.size.x*0.5f, _center.y - this.size.y*0.5f, this.size.x, this.size.y), stretchSize);
  }

  /// <summary>
  /// Resizes to value while one edge stays fixed. With right true, vertices 0–3 move; otherwise
  /// vertices 4–7 move. For width 4 and value 3 with right true, vertices 0–3 shift by +1.
  /// </summary>
  public void SetNewWidth (float value, bool right) {
    float w = _vertices[6].x - _vertices[0].x;
    if (right) {
      _vertices[0].x+= w - value;
      _vertices[1].x+= w - value;
      _vertices[2].x+= w - value;
      _vertices[3].x+= w - value;            
    }
    else {
      _vertices[4].x-= w - value;
      _vertices[5].x-= w - value;
      _vertices[6].x-= w - value;
      _vertices[7].x-= w - value; 
    }
    AssignMesh ();
  }

}

/*
 * Draws a row of icon quads with a check quad over each slot, then changes each check's texture
 * region as results arrive, starting from the leftmost slot and moving right.
 */
using UnityEngine;

public class CarrotProgress : IF_ElementVisible {
	
  public Rect rectIcon;
  public Rect[] rectCheck;

	private float _depth;
	private int _number;

  public override void Init (Vector2 center, Vector2 size, int depth) {
    base.Init (center, size, depth);
		_depth = (depth - offset)*0.1f;
  }

  /// <summary>
  /// Needs the Vector2 Init first, because that sets _depth. Icons use quads 0 to count-1 and
  /// checks use quads count to 2*count-1, and each slot sits 0.72 further left than the one before.
  /// </summary>
  public void Init (int count) {

    CreateMesh (4*count*2, 6*count*2);

    for (int i = 0; i < count; i++) {
      Rect rect = new Rect (_center.x - size.x*0.5f - i*0.72f, _center.y - size.y*0.5f, size.x, size.y);
      Set1x1MeshPart (rectIcon, color, _depth, rect, 4*i, 6*i);

      rect = new Rect (_center.x - 0.36f - i*0.72f, _center.y - 0.33f, 0.72f, 0.66f);
      Set1x1MeshPart (rectCheck[0], color, _depth, rect, 4*(i+count), 6*(i+count));
    }
    
    AssignMesh ();

    _number = count*2;
  }

  public void Mark (bool kill) {

    // For count 3, _number starts at 6, so the first mark edits quad 5, the leftmost check. It
    // uses rectCheck[1] on a kill and rectCheck[2] otherwise.
    _number--;

    Set1x1MeshPartUV (rectCheck[kill ? 1 : 2], 4*_number);

    AssignMesh ();

  }

}

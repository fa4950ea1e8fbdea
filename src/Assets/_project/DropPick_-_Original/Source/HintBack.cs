/*
 * Grows a nine-slice hint bubble to fit its text, extending it upward and toward the left or
 * right. SetVisible shows or hides the bubble together with its arrow, hole, overlay and text.
 */
using UnityEngine;

public class HintBack : IF_Image3x3 {

  public IF_Text text;
  public IF_Image1x1 arrow;
  public IF_Image3x3Hole all;
  public IF_Image3x3 hole;

  public bool isLeft;

  public override void Init (Vector2 center, Vector2 size, int depth) {
    base.Init (center, size, depth);

    // The text must already be laid out, because GetSize returns the size cached by its last
    // SetText. dS is how much wider and taller the text is than the box, with 0.3 of height kept
    // as margin.
    Vector2 sizeNew = text.GetSize ();
    Vector2 dS = new Vector2 (sizeNew.x - (_vertices[11].x - _vertices[0].x), sizeNew.y - (_vertices[1].y - _vertices[8].y - 0.3f));

    _vertices[0].y+= dS.y;
    _vertices[1].y+= dS.y;
    _vertices[2].y+= dS.y;
    _vertices[3].y+= dS.y;
    _vertices[4].y+= dS.y;
    _vertices[5].y+= dS.y;
    _vertices[6].y+= dS.y;
    _vertices[7].y+= dS.y;
    // Vertices 0–3 and 8–11 move left, or vertices 4–7 and 12–15 move right, so the box widens
    // away from the side that stays fixed. The text is then placed half its size across, less
    // 0.12, and half its height up, less 0.24.
    if (isLeft) {
      _vertices[0].x-= dS.x;
      _vertices[1].x-= dS.x;
      _vertices[2].x-= dS.x;
      _vertices[3].x-= dS.x;
      _vertices[8].x-= dS.x;
      _vertices[9].x-= dS.x;
      _vertices[10].x-= dS.x;
      _vertices[11].x-= dS.x;
      text.transform.localPosition = new Vector3 (-sizeNew.x*0.5f + 0.12f, sizeNew.y*0.5f - 0.24f, 0);
    } else {
      _vertices[4].x+= dS.x;
      _vertices[5].x+= dS.x;
      _vertices[6].x+= dS.x;
      _vertices[7].x+= dS.x;
      _vertices[12].x+= dS.x;
      _vertices[13].x+= dS.x;
      _vertices[14].x+= dS.x;
      _vertices[15].x+= dS.x;
      text.transform.localPosition = new Vector3 (sizeNew.x*0.5f - 0.12f, sizeNew.y*0.5f  - 0.24f, 0);
    }

    AssignMesh ();
  }

  public void SetVisible (bool value) {
    renderer.enabled = value;
    arrow.renderer.enabled = value;
    hole.renderer.enabled = value;
    all.renderer.enabled = value;
    text.renderer.enabled = value;
  }
}

/*
 * Keeps a static list of every menu and switches which one is shown, tracking at most one main
 * menu and one popup. Activate hides the previous menu and shows each menu whose id matches.
 * Popups start with zero-scaled children and grow back in Update. Init can build a background
 * quad, or a frame around a hole plus a recessed back panel, using mat.
 */
using System.Collections;
using UnityEngine;

public class IF_Menu : MonoBehaviour {

  /// <summary>
  /// Filled by Awake and emptied by OnDestroy, so it lists every menu object that has woken,
  /// whether active or not.
  /// </summary>
  public static ArrayList all = new ArrayList ();
  public Material mat;
  public IF_MENU_ID id = IF_MENU_ID.NO;
  public Vector2 holeOffset = Vector2.zero;
  public Vector2 holeSize = Vector2.zero;
  public float backOffset;
  private float _popupTime;
  private MeshFilter _meshFilter;
  private Mesh _mesh;

  public static void Add (IF_Menu menu) {
    all.Add (menu);
  }

  public static void Remove (IF_Menu menu) {
    all.Remove (menu);
  }

  public void Awake () {
    Add (this);
    // Menus start hidden and appear only through Activate.
    gameObject.SetActiveRecursively (false);
  }
  
  public void OnDestroy () {
    Remove (this);
  }

  private static IF_Menu _active = null;
  private static IF_Menu _activePopup = null;

  public static IF_Menu active {
    get { return _active; }
  }

  public static IF_Menu activePopup {
    get { return _activePopup; }
  }

  /// <summary>
  /// Clears the tracked menus only if some menu was showing.
  /// </summary>
  public static void DeactivateAll () {
    foreach (IF_Menu menu in all) {
      if (menu.gameObject.active) {
        menu.gameObject.SetActiveRecursively (false);
        _active = null;
        _activePopup = null;
      }
    }
  }

  public static void Activate (IF_MENU_ID menuID) {
    Activate (menuID, false);
  }

  public static void Activate (IF_MENU_ID menuID, bool popup) {
    
    
    // This analytics event fires before the NO check, and it fires even if the menu is already
    // showing.
    if (menuID == IF_MENU_ID.MENU_2) FlurryBinding.LogEvent ("Main_Menu");

    if (menuID == IF_MENU_ID.NO) return;
    
    if (popup) {
      // A popup with the same id stays up, and the loop then skips it because it is already
      // _activePopup.
      if (activePopup != null && activePopup.id != menuID) activePopup.gameObject.SetActiveRecursively (false);
      foreach (IF_Menu menu in all) {
        if (menu.id == menuID && _activePopup != menu) {
          menu.gameObject.SetActiveRecursively (true);
          _activePopup = menu;
          
          // Popups move to z -2 and start with every child at zero scale; setting _popupTime to 1
          // starts the grow animation.
          menu.transform.localPosition = -2*Vector3.forward;
          foreach (Transform t in menu.transform)
            t.localScale = Vector3.zero;
          
          menu._popupTime = 1;
             
        }
      }
    }
    else {
      // Switching main menus also closes any popup. If several menus share an id, each one is
      // shown and _active ends as the last one found.
      if (active != null && active.id != menuID) active.gameObject.SetActiveRecursively (false);
      if (activePopup != null) activePopup.gameObject.SetActiveRecursively (false);
      _activePopup = null;
      foreach (IF_Menu menu in all) {
        if (menu.id == menuID && _active != menu) {
          menu.gameObject.SetActiveRecursively (true);
          _active = menu;
          
          menu.transform.localPosition = Vector3.zero;
          
          menu._popupTime = 0;
          
        }
      }
    }
    
    // Opening any of these three menus resets the win counter.
    if (menuID == IF_MENU_ID.MENU_4 || menuID == IF_MENU_ID.MENU_5 || menuID == IF_MENU_ID.MENU_6) {
      InterfaceLogicInGame.winCount = 0;
    }
    
  }

  public void Update () {
    
    if (_popupTime <= 0) return;
    
    // At 4 per second the animation lasts 0.25 s. For progress t, the scale is (1 - (1.3t -
    // 1)^2)/0.91: 0 at the start, about 1.10 at t 0.77, and exactly 1 at the end.
    _popupTime = Mathf.Max (0, _popupTime - Time.deltaTime*4);
    float t = 1-_popupTime;
    t = 1.3f*t - 1;
    t = (1 - t*t)/0.91f;
    
    foreach (Transform tr in transform)
      tr.localScale = Vector3.one*t;

  }

  /// <summary>
  /// Works only for the plain four-vertex quad, and needs Init to have built _mesh.
  /// </summary>
  public void SetColor (Color color) {
    if (holeSize == Vector2.zero) {
      _mesh.colors = new Color[] {color, color, color, color};
      _meshFilter.mesh = _mesh;
    }
  }

  public void Init (Vector2 size) {

    // These are scaled in place before the mat check, so they change even when no mesh is built.
    holeSize *= IF_ElementSized.MAGIC_NUMBER;
    holeOffset *= IF_ElementSized.MAGIC_NUMBER;

    if (mat == null) return;

    _meshFilter = gameObject.AddComponent <MeshFilter> ();

    MeshRenderer meshRenderer = gameObject.AddComponent <MeshRenderer> ();
    _mesh = new Mesh ();

    // V runs from 0 to xL while U runs from 0 to 1, which keeps texels square. A size of 10 by 5
    // gives V from 0 to 0.5.
    float xL = size.y / size.x;

    if (holeSize == Vector2.zero) {
      _mesh.vertices = new Vector3[] {
        new Vector3(-size.x, size.y, 0)*0.5f, 
        new Vector3(-size.x, -size.y, 0)*0.5f, 
        new Vector3(size.x, -size.y, 0)*0.5f, 
        new Vector3(size.x, size.y, 0)*0.5f};
      _mesh.uv = new Vector2[] {
        new Vector2 (0, xL), 
        new Vector2 (0, 0), 
        new Vector2 (1, 0), 
        new Vector2 (1, xL)};
      // The corners run top-left, bottom-left, bottom-right, top-right, split into triangles 0,3,2
      // and 2,1,0.
      _mesh.triangles = new int[] {0, 3, 2, 2, 1, 0};
    }
    else {
      // Outer corners are 0–3 and hole corners are 4–7 at z 0. Corners 8–11 are the same hole
      // corners shifted to z backOffset.
      _mesh.vertices = new Vector3[] {
        new Vector3(-size.x, size.y, 0)*0.5f, 
        new Vector3(-size.x, -size.y, 0)*0.5f, 
        new Vector3(size.x, -size.y, 0)*0.5f, 
        new Vector3(size.x, size.y, 0)*0.5f,
        
        new Vector3(-holeSize.x, holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, 0), 
        new Vector3(-holeSize.x, -holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, 0), 
        new Vector3(holeSize.x, -holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, 0), 
        new Vector3(holeSize.x, holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, 0),
        
        new Vector3(-holeSize.x, holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, backOffset), 
        new Vector3(-holeSize.x, -holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, backOffset), 
        new Vector3(holeSize.x, -holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, backOffset), 
        new Vector3(holeSize.x, holeSize.y, 0)*0.5f + new Vector3 (holeOffset.x, holeOffset.y, backOffset)
        };
      // Hole UVs use the outer mapping at the hole's position, u = (x + size.x/2)/size.x, so the
      // back panel shows the texture patch the hole uncovered.
      _mesh.uv = new Vector2[] {
        new Vector2 (0, xL), 
        new Vector2 (0, 0), 
        new Vector2 (1, 0), 
        new Vector2 (1, xL),
        
        new Vector2 (0.5f*(1 - holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 + holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 - holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 - holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 + holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 - holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 + holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 + holeSize.y/size.y) + holeOffset.y/size.y)),
        
        new Vector2 (0.5f*(1 - holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 + holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 - holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 - holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 + holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 - holeSize.y/size.y) + holeOffset.y/size.y)), 
        new Vector2 (0.5f*(1 + holeSize.x/size.x) + holeOffset.x/size.x, xL*(0.5f*(1 + holeSize.y/size.y) + holeOffset.y/size.y))
      };
      // Eight triangles fill the frame between the outer and hole corners, and the last two cover
      // the back panel.
      _mesh.triangles = new int[] {4, 0, 3, 3, 7, 4, 7, 3, 2, 2, 6, 7, 6, 2, 1, 1, 5, 6, 5, 1, 0, 0, 4, 5, 8, 11, 10, 10, 9, 8};
    }

    _mesh.RecalculateBounds ();
    _meshFilter.mesh = _mesh;

    meshRenderer.material = mat;

  }
}

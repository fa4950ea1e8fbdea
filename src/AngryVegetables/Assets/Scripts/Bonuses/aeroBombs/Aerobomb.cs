/*
 * Bomb bonus: on activation it spawns an explosion effect and shakes the camera. Only while the
 * game is still running does it show KABOOM and deal 12.1 damage within 3 cells. It then destroys
 * its parent object.
 */
using UnityEngine;

public class Aerobomb : AeroBase
{
    protected override void Activate(bool notGameOver)
    {
        GameObject go = (GameObject)Instantiate(Prefabs.fertelizerEffect[4]);
        go.transform.parent = transform.parent.parent;
        go.transform.position = transform.position - Vector3.forward * 0.1f;
        if (notGameOver)
        {
            ComicsText.Appearance(transform.position, COMICS_TEXT.KABOOM);
            Boom.MakeDamage(transform.position, 3f * CONST.CELL_RADIUS, 12.1f, true);
            
        }
        CameraDebug.Shake();
        // Destroying the parent also destroys this object, which runs AeroBase.OnDestroy.
        Destroy(transform.parent.gameObject);
    }
}

/*
 * Straight-flying corn shot that stops at the first enemy its circle touches. The normal shot
 * deals burning splash damage. The super shot is tinted red, deals double damage within 2.1 cells,
 * shows KABOOM and shakes the camera.
 */
using UnityEngine;
using TorreNor;

public class CornAmmo : BaseAmmo
{
    public bool isSuper;
    public Renderer _renderer, _smoke;
    protected override void Init ()
	{
		// 4.1 damage, or 6.1 once the corn upgrade is at least 1, plus 1.01 with the extra-damage
		// upgrade; an upgraded shot with the bonus deals 7.11.
		_damage = Upgrade.GetValue(UPGRADE_ENTITY.CORN) < 1 ? 4.1f : 6.1f;
		if(Upgrade.IsAddDamage()){
			_damage += 1.01f;
		}
		this._damageRadius = 1.4f;
		this._radius = 0.25f;
        _renderer.material.color = isSuper ? new Color(0.5f, 0, 0, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
        if (isSuper)
        {
            _smoke.material.color = new Color(0.5f, 0, 0, 1);
            // The super shot shows a different region of the texture.
            _renderer.material.mainTextureOffset += new Vector2(0.044f, -0.83f);
        }
	}

	protected override void UpdatePosition (float deltaTime)
	{
		_transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}
	
	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
        // The circle is pushed 0.3 ahead along the flight direction, scaled by the size
        // multiplier, so it tests the nose of the shot.
        newPosition += 0.3f * _startVelocity.normalized * CONST.CHARACTER_SIZE_MULTIPLIER;
        Circle collider = new Circle(new Vector2(newPosition.x, newPosition.y), this._radius * CONST.CELL_RADIUS);

       IsCollisionCircleEnemy(collider);

	}
	
	protected override void Impact (BaseEnemy enemy)
	{
		base.Impact (enemy);
        if (isSuper)
        {
            _damageRadius = 2.1f;
            CameraDebug.Shake();
        }
        if(isSuper){
            GameObject go = (GameObject)Instantiate(Prefabs.fertelizerEffect[4]);
            go.transform.parent = transform.parent;
            go.transform.position = transform.position;
            // Super shot damage is _damage * 2; 6.1 becomes 12.2.
            Boom.MakeDamage(transform.position, 2.1f * CONST.CELL_RADIUS, _damage * 2, true);
            ComicsText.Appearance(transform.position, COMICS_TEXT.KABOOM);
        }else{
		    MakeSplashDamage(true);
        }
        _damageRadius = 1.4f;
		Destroy(gameObject);
	}
}

/*
 * Base boss enemy. Start sets boss health and a fixed position, and ApplyDamage tracks health
 * thresholds and ends the game as a win on death. HaveProblem shows a random speech line for three
 * boss types.
 */
using System;
using UnityEngine;

public class DefaultBoss : BaseEnemy
{
    private int _dmg;
    /// <summary>
    /// Health fractions checked by ApplyDamage; _dmg counts how many have been passed.
    /// </summary>
    private float[] _percent = new float[]
    {
        0.75f,
        0.5f,
        0.25f
    };
    private static string[] _problemText = new string[]
    {
        "Attack! Attack!",
        "Come to me!",
        "Smash them all!",
        "Houston, Houston.\nWe've got a Problem!!!"
    };
    public virtual void Start()
    {
        this._healthMax = (this._health = CONST.BOSS_HEALTH(GameLogic.bossType));
        base.transform.position = new Vector3(PathClass.XToCellCenterX(10.75f), PathClass.YToCellBottomY(4f), 0.6f);
        base.transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
    }
    public override void ApplyDamage(float value, bool burn)
    {
        if (this._health <= 0f)
        {
            return;
        }
        // Checked against health before this hit, advancing at most one step per call. With a
        // maximum of 100 and health 70, 0.7 < 0.75 raises _dmg to 1.
        if (this._dmg < this._percent.Length && this._health / this._healthMax < this._percent[this._dmg])
        {
            this._dmg++;
        }
        // Burn is always passed as false.
        base.ApplyDamage(value, false);
        if (this._health <= 0f)
        {
            ((InterfaceAPvDZ)InputManager.Interface).SetProgress(1f);
            this.Death();
            Enemies.StartWin();
            // Every boss except BossPlant shows the SMASHED text one cell left of its collider
            // center.
            if (!(this is BossPlant))
            {
                ComicsText.Appearance(this.GetCollider().center - 
					Vector2.right * CONST.CELL_SIZE.x * 1f, 
					COMICS_TEXT.SMASHED, 
					30f);
            }
        }
    }
    public virtual void ApplyDamageBoss(float value)
    {
        this.ApplyDamage(value, false);
    }
    protected virtual void Death()
    {
        GameLogic.GameOver(true);
    }
    public override TorreNor.Box _GetCollider()
    {
        return new TorreNor.Box(new Vector2(base.transform.position.x - 0.5f * CONST.CELL_RADIUS, base.transform.position.y), new Vector2(base.transform.position.x + 0.4f * CONST.CELL_RADIUS, base.transform.position.y + 1.6f * CONST.CELL_RADIUS));
    }
    public override bool CanEat()
    {
        return false;
    }
    public virtual void HaveProblem()
    {
        int textIndex = -1;
        if (this is Captain || this is Zombopoleon || this is KingBoss)
        {
            // English Captain and Zombopoleon can draw all four lines. KingBoss, and any other
            // language, use only the first three.
            if (!(this is KingBoss) && Localization_APvDZ.language == LANGUAGE.ENGLISH)
            {
                textIndex = Mathf.Min((int)(UnityEngine.Random.value * 4f), 3);
            }
            else
            {
                textIndex = Mathf.Min((int)(UnityEngine.Random.value * 3f), 2);
            }
        }
        if (textIndex >= 0)
        {
            BubleText.Create(base.transform.position + new Vector3(-0.3f, 1f), DefaultBoss._problemText[textIndex], false);
        }
    }
    public override bool PumpkinCollide(Node node)
    {
        // Only a living boss collides with a pumpkin, and only at node (11, 4).
        return this._health > 0f && node.x == 11 && node.y == 4;
    }
}

/*
 * Drives an enemy that walks and jumps between grid nodes as a timed phase machine. PhaseUpdate
 * moves the transform for the current phase, and once _time passes the current clip's length it
 * calls NextPhase, which picks the next node, target or outcome and starts the matching clip.
 * Enemies enter at a start node or descend row by row until they reach a node in Node.all, then
 * cross shelves toward the two end nodes to attack, switch target or escape. A shared static list
 * keeps live enemies ordered by priority and row, and each enemy's depth comes from its index in
 * that list.
 */
using System.Collections;

using UnityEngine;

public class JumpEnemy : BaseEnemy
{
    /// <summary>
    /// Shared draw-order list of live enemies. Add keeps it ordered by priority and then by GetY,
    /// and Sort gives each entry a z from its index.
    /// </summary>
    public static ArrayList all = new ArrayList();

    ///////////////////////////////////////////////////////////

    public int priority;

    ///////////////////////////////////////////////////////////
    // VAR

    protected bool _back;

    protected JUMP_ENEMY_PHASE _phase = JUMP_ENEMY_PHASE.NO;
    protected Node _currentNode;
    protected Node _nextNode;
    /// <summary>
    /// Chosen end node, 0 or 1, used as the index into Node.endNodes, into shelfNodes and for the
    /// Fertilizer calls.
    /// </summary>
    protected byte _target;

    /// <summary>
    /// Burn countdown from 1 to 0. While it is positive, PhaseUpdate only animates the burn and
    /// skips every other phase.
    /// </summary>
    protected float _burnTime;

    private Vector3 _startDeathPosition = Vector3.zero;
    private Vector3 _startDeathVelocity = Vector3.zero;

    private Material _burnMat;
    private ParticleEmitter _burnFX;

    protected static readonly string[] _animName = { "land_loop", "land_end",
        "mov", "jump_start", "jump", "jump_end", "mov2", "jump_start2", "jump2", "jump_end2",
        "spc_start", "spc_end", "at", "at_loop", "at2", "at_loop2",
        "death", "death_loop", "death2", "death_loop2" };
    public enum ANIM { LAND_LOOP, LAND_END, MOVE, JUMP_START, JUMP_LOOP, JUMP_END, MOVE2, JUMP_START2, JUMP_LOOP2, JUMP_END2,
        SPECIAL_1, SPECIAL_END, ATTACK, ATTACK_LOOP, ATTACK2, ATTACK_LOOP2, DEATH, DEATH_LOOP, DEATH_SPECIAL, DEATH_SPECIAL_LOOP }  // indexes of _animName

    private float[] _animSpeed;

    /// <summary>
    /// Freeze time requested while the enemy is not walking. StartMoveInCell applies it at the next
    /// walk and then resets it.
    /// </summary>
    private float _mustSetFreezeEffectTime;

    ///////////////////////////////////////////////////////////

    private static byte _prevStartPosition = 255;
    /// <summary>
    /// Start lanes remembered across all instances. 255 means no front enemy has appeared yet, and
    /// back enemies alternate starting from lane 1.
    /// </summary>
    private static byte _prevBackStartPosition = 0;

    public static void Add(JumpEnemy enemy)
    {
        Add(enemy, true);
    }

    /// <summary>
    /// Draw-order key, so _currentNode must be set before the enemy is added to the shared list.
    /// </summary>
    public override int GetY()
    {
        return _currentNode.y;
    }

    /// <summary>
    /// Inserts the enemy among entries with an equal key. Front insertion scans from the end and
    /// goes after equals, while back insertion scans from the start and goes before them. Example
    /// with all at priority 0 and y 2,3,5, adding y 3: front stops at index 1 and inserts at 2,
    /// back stops at index 1 and inserts at 1.
    /// </summary>
    public static void Add(JumpEnemy enemy, bool front)
    {
        if (front)
        {
            int i = all.Count - 1;
            for (; i >= 0; i--)
            {
                JumpEnemy e = (JumpEnemy)all[i];
                if ((e.GetY() <= enemy.GetY() && e.priority <= enemy.priority) || e.priority < enemy.priority)
                {
                    break;
                }
            }

            all.Insert(i + 1, enemy);
        }
        else
        {
            int i = 0;
            for (; i < all.Count; i++)
            {
                JumpEnemy e = (JumpEnemy)all[i];
                if ((e.GetY() >= enemy.GetY() && e.priority >= enemy.priority) || e.priority > enemy.priority)
                {
                    break;
                }
            }

            all.Insert(i, enemy);
        }

        // Every insertion renumbers all depths, because each enemy after the new one shifts by one
        // index.
        Sort();
    }

    public static void Remove(JumpEnemy enemy)
    {
        JumpEnemy.all.Remove(enemy);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        Remove(this);

        // The particle emitter is parented to this enemy's parent, not to the enemy, so it
        // outlives the enemy and only its emission is stopped here. The per-instance burn material
        // is destroyed here.
        if (_burnFX != null)
        {
            _burnFX.emit = false;
        }
        if (_burnMat != null)
        {
            Destroy(_burnMat);
        }
    }

    /// <summary>
    /// Entry i gets z = -0.1 * i, so later entries in the list get smaller z. For example, index 3
    /// gets z = -0.3.
    /// </summary>
    private static void Sort()
    {
        for (int i = 0; i < all.Count; i++)
        {
            JumpEnemy e = (JumpEnemy)all[i];

            Vector3 pos = e.transform.position;
            pos.z = -0.1f * i;
            e.transform.position = pos;
        }
    }

    /// <summary>
    /// Moves the enemy to a new place in the list after its row or key changed, then renumbers all
    /// depths.
    /// </summary>
    private void Resort(bool front)
    {
        Remove(this);
        Add(this, front);
    }

    ///////////////////////////////////////////////////////////

    protected override string[] animName { get { return _animName; } }

    ///////////////////////////////////////////////////////////

    public override void Init()
    {
        base.Init();

        // Caches each clip's length by its index in _animName, storing 0 for clips the Animation
        // lacks. Later code tests for that 0 to skip optional clips.
        animLength = new float[animName.Length];
        for (byte i = 0; i < animName.Length; i++)
        {
            if (anim[animName[i]])
            {
                animLength[i] = anim[animName[i]].length;

                switch ((JUMP_ENEMY_ANIM)i)
                {
                    case JUMP_ENEMY_ANIM.JUMP:
                    case JUMP_ENEMY_ANIM.JUMP_2:
                        // The two jump loops are forced to last 0.6 s, and the clip speed is
                        // scaled to match. For example, a 1.2 s clip gets speed 2.
                        animLength[i] = 0.6f;
                        anim[animName[i]].speed = anim[animName[i]].length / animLength[i];
                        break;
                }
            }
            else
            {
                animLength[i] = 0;
            }
        }

        // Initial target is 0 or 1.
        _target = (byte)(Random.value * 2);
    }

    public override void Appearance()
    {
        byte position;

        // A front lane is chosen so it never repeats the previous one. Previous 0 gives 1 or 2,
        // previous 1 gives 0 or 2 (the random bit doubled), and previous 2 gives 0 or 1.
        if (!_back)
        {
            if (_prevStartPosition == 255)
            {
                _prevStartPosition = (byte)(Random.value * 3);
            }

            position = (byte)(Random.value * 2);
            if (_prevStartPosition == 0)
            {
                position++;
            }
            else if (_prevStartPosition == 1)
            {
                position *= 2;
            }

            _prevStartPosition = position;
        }
        else
        {
            // Back enemies alternate lanes 1, 0, 1 and so on, and use start nodes 3 and up.
            position = _prevBackStartPosition = (byte)(1 - _prevBackStartPosition);
        }

        Appearance(false, position);
    }

    public void Appearance(bool descent, byte position)
    {
        if (!descent)
        {
            // The node is set before Add runs below, because GetY reads _currentNode.
            StartMoveInCell(Node.startNodes[position + (_back ? 3 : 0)]);
        }
        else
        {
            StartDescent(position);
        }

        _time = 0;
        transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
        transform.position = Vector3.right * 20;

        // Placed far to the right and at default scale until the first PhaseUpdate positions it.
        Add(this);
    }

    ///////////////////////////////////////////////////////////

    protected override void PhaseUpdate()
    {
        if (_burnTime > 0)
        {
            _burnTime -= Time.deltaTime;

            _burnMat.mainTextureOffset = new Vector2(0, 0.666f * _burnTime);

            TorreNor.Box box = GetCollider();
            // The effect rises from the middle of the box's bottom edge (_burnTime 1) to the
            // middle of its top edge (_burnTime 0), with z 0.05 below the enemy's z. At 0.5 it
            // sits at the box centre. The texture offset slides from 0.666 to 0 over the same
            // time.
            _burnFX.transform.position =
                0.5f * (Vector3)((1 - _burnTime) * (box.topLeft + box.topRight) + _burnTime * (box.bottomLeft + box.bottomRight)) + (transform.position.z - 0.05f) * Vector3.forward;

            if (_burnTime <= 0)
            {
                Destroy(gameObject);
            }

            return;
        }

        // Leftover time carries into the next phase, so a long frame does not lose motion. ESCAPE
        // never advances here and ends only by leaving the screen.
        if (_phase != JUMP_ENEMY_PHASE.ESCAPE && _time >= animLength[_currentAnim])
        {
            _time -= animLength[_currentAnim];

            NextPhase();
        }
        else
        {
            float t = _time / animLength[_currentAnim];

            switch (_phase)
            {
                case JUMP_ENEMY_PHASE.LAND_START:
                    // The enemy grows from zero to full size while it moves one row between the
                    // two nodes, offset a quarter cell sideways (mirrored for back enemies).
                    transform.localScale = Vector3.one * t * CONST.CHARACTER_SIZE_MULTIPLIER;

                    transform.position =
                        (1 - t) * (PathClass.NodeToCellBottom(_currentNode) + new Vector3(((_back ? -1 : 1) * 0.25f * CONST.CELL_SIZE.x), 0, transform.position.z)) +
                        t * (PathClass.NodeToCellBottom(_nextNode) + new Vector3(((_back ? -1 : 1) * 0.25f * CONST.CELL_SIZE.x), 0, transform.position.z));
                    break;

                case JUMP_ENEMY_PHASE.LAND_LOOP:
                    transform.position =
                        (1 - t) * (PathClass.NodeToCellBottom(_currentNode) + new Vector3(((_back ? -1 : 1) * 0.25f * CONST.CELL_SIZE.x), 0, transform.position.z)) +
                        t * (PathClass.NodeToCellBottom(_nextNode) + new Vector3(((_back ? -1 : 1) * 0.25f * CONST.CELL_SIZE.x), 0, transform.position.z));

                    // The enemy is removed once it has fallen to the centre of row 10 without
                    // finding a node.
                    if (transform.position.y <= PathClass.YToCellCenterY(10))
                    {
                        Destroy(gameObject);
                    }
                    break;

                case JUMP_ENEMY_PHASE.MOVE_IN_CELL:
                    // Walks from +0.25 to -0.25 cell across its own cell, mirrored when _back is
                    // set.
                    transform.position =
                        PathClass.NodeToCellBottom(_currentNode) + new Vector3(CONST.CELL_SIZE.x * (0.25f - 0.5f * t) * (_back ? -1 : 1), 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.MOVE_TO_CELL:
                    transform.position =
                        (1 - t) * (PathClass.NodeToCellBottom(_currentNode) + new Vector3((-0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1)), 0, transform.position.z)) +
                        t * (PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1), 0, transform.position.z));
                    break;

                case JUMP_ENEMY_PHASE.JUMP_START:
                    transform.position =
                        PathClass.NodeToCellBottom(_currentNode) + new Vector3((-0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1)), 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.JUMP:
                    // Straight line from the current cell's exit point to the next cell's entry
                    // point, plus a parabola. The parabola's offset is zero at t = 0 and t = 1 and
                    // reaches -GRAVITY.y / 16 at t = 0.5.
                    transform.position =
                        (1 - t) * (PathClass.NodeToCellBottom(_currentNode) + new Vector3((-0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1)), 0, transform.position.z)) +
                        t * (PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1), 0, transform.position.z)) +
                        Vector3.up * 0.25f * CONST.GRAVITY.y * t * (t - 1);
                    break;

                case JUMP_ENEMY_PHASE.JUMP_END:
                    transform.position =
                        PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1), 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.SPECIAL_START:
                    break;

                case JUMP_ENEMY_PHASE.SPECIAL_END:
                    break;

                case JUMP_ENEMY_PHASE.CHANGE_START:
                    transform.position =
                        PathClass.NodeToCellBottom(_currentNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.CHANGE:
                    transform.position =
                        (1 - t) * (PathClass.NodeToCellBottom(_currentNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z)) +
                        t * (PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z)) +
                        Vector3.up * 0.25f * CONST.GRAVITY.y * t * (t - 1);
                    break;

                case JUMP_ENEMY_PHASE.CHANGE_END:
                    transform.position =
                        PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.ESCAPE_START:
                    transform.position =
                        PathClass.NodeToCellBottom(_currentNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.ESCAPE:
                    // Uses raw seconds rather than t. x advances 2 cells per second, and y =
                    // 8·_time·(0.25 − _time) cells, which is zero at 0 and 0.25 s, peaks at 0.125
                    // cell at 0.125 s and then drops until the row-9 check removes the enemy.
                    transform.position =
                        PathClass.NodeToCellBottom(_currentNode) + new Vector3((0.25f + 2 * _time) * CONST.CELL_SIZE.x, 8 * _time * (0.25f - _time) * CONST.CELL_SIZE.y, transform.position.z);

                    if (transform.position.y <= PathClass.YToCellCenterY(9))
                    {
                        Destroy(gameObject);
                    }
                    break;

                case JUMP_ENEMY_PHASE.ATTACK_START:
                    transform.position =
                        PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x * (_back ? -1 : 1), 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.ATTACK_LOOP:
                    transform.position =
                        PathClass.NodeToCellBottom(_nextNode) + new Vector3(0.25f * CONST.CELL_SIZE.x, 0, transform.position.z);
                    break;

                case JUMP_ENEMY_PHASE.DEATH_START:
                    // Falls from rest with constant acceleration GRAVITY.
                    transform.position = _startDeathPosition + 0.5f * CONST.GRAVITY * _time * _time;
                    break;

                case JUMP_ENEMY_PHASE.DEATH_LOOP:
                    // Continues in a straight line at the velocity reached at the end of the death
                    // clip. Because _startDeathPosition is reset on each loop, the motion stays
                    // continuous even though _time wraps.
                    transform.position = _startDeathPosition + _startDeathVelocity * _time;
                    if (transform.position.y <= PathClass.YToCellCenterY(9))
                    {
                        Destroy(gameObject);
                    }
                    break;
            }
        }
    }

    private void NextPhase()
    {
        NextPhase(false);
    }

    protected virtual void NextPhase(bool blend)
    {
        switch (_phase)
        {
            case JUMP_ENEMY_PHASE.LAND_START:
                transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
                _phase = JUMP_ENEMY_PHASE.LAND_LOOP;
                PlayAnim((int)ANIM.LAND_LOOP, _time);

                // Lands one row down and sets up the next row as a temporary node with the same x.
                _currentNode = _nextNode;
                _nextNode = new Node(_currentNode.x, _currentNode.y + 1, _currentNode.shelf);
                break;

            case JUMP_ENEMY_PHASE.LAND_LOOP:
                _phase = JUMP_ENEMY_PHASE.LAND_LOOP;
                PlayAnim((int)ANIM.LAND_LOOP, _time);

                _currentNode = _nextNode;
                // Descent stops at the first node in Node.all with the same x and y, and the enemy
                // switches to that node. Otherwise it keeps moving down one row per loop.
                foreach (Node node in Node.all)
                {
                    if (node.x == _currentNode.x && node.y == _currentNode.y)
                    {
                        _currentNode = node;

                        _phase = JUMP_ENEMY_PHASE.LAND_END;
                        PlayAnim((int)ANIM.LAND_END, _time);
                        return;
                    }
                }

                _nextNode = new Node(_currentNode.x, _currentNode.y + 1, _currentNode.shelf);
                break;

            case JUMP_ENEMY_PHASE.LAND_END:
                StartMoveInCell(_currentNode);
                break;

            case JUMP_ENEMY_PHASE.MOVE_IN_CELL:
                // Back enemies use shelfNodes[2], and front enemies use their target's list. If
                // that list is empty, the other target's list is tried.
                ArrayList nodes = _currentNode.shelfNodes[((_back) ? 2 : _target)];
                if (nodes.Count <= 0)
                {
                    nodes = _currentNode.shelfNodes[1 - _target];
                }

                if (nodes.Count > 0)
                {
                    // Mathf.Min keeps the index below Count, because Random.value can return 1.
                    StartMoveToCell((Node)nodes[Mathf.Min((int)(Random.value * nodes.Count), nodes.Count - 1)]);
                }
                else
                {
                    // When no linked node exists, the enemy steps one column left on the same row.
                    StartMoveToCell(new Node(_currentNode.x - 1, _currentNode.y, _currentNode.shelf));
                }
                break;

            case JUMP_ENEMY_PHASE.MOVE_TO_CELL:
                if (!StartSpecial())
                {
                    // The enemy is removed once it is past column -1. At exactly -1, Carrot and
                    // CarrotBox first report reaching their goal.
                    if (_nextNode.x < -1)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        if (_nextNode.x < 0 && (GetType() == typeof(Carrot) || GetType() == typeof(CarrotBox)))
                        {
                            if (GetType() == typeof(Carrot))
                            {
                                Enemies.ReachCarrot();
                            }
                            else
                            {
                                ((CarrotBox)this).Reach();
                            }
                            PlaySound(ENEMY_SOUND.ATTACK);
                        }

                        // Both values are computed before StartMoveInCell overwrites _phase and
                        // _currentNode. _phase still holds JUMP_END when this code is reached by
                        // the goto from that case. A jump that changed rows resorts the enemy,
                        // placing it in front when it moved to a smaller y.
                        bool resort = _phase == JUMP_ENEMY_PHASE.JUMP_END && _currentNode.y != _nextNode.y;
                        bool front = _currentNode.y > _nextNode.y;
                        StartMoveInCell(_nextNode);
                        if (resort)
                        {
                            Resort(front);
                        }
                    }
                }
                break;

            case JUMP_ENEMY_PHASE.SPECIAL_START:
                StartSpecialEnd();
                break;

            case JUMP_ENEMY_PHASE.SPECIAL_END:
                // After a special, the enemy moves on exactly as at the end of a walk.
                goto case JUMP_ENEMY_PHASE.MOVE_TO_CELL;

            case JUMP_ENEMY_PHASE.JUMP_START:
                _phase = JUMP_ENEMY_PHASE.JUMP;
                PlayAnim((int)ANIM.JUMP_LOOP, _time);
                break;

            case JUMP_ENEMY_PHASE.JUMP:
                _phase = JUMP_ENEMY_PHASE.JUMP_END;
                PlayAnim((int)ANIM.JUMP_END, _time);
                break;

            case JUMP_ENEMY_PHASE.JUMP_END:
                // Back enemies attack right after any jump. Front enemies act only on landing on
                // one of the two end nodes: they attack that end if possible, otherwise jump to
                // the other end, otherwise escape. SetDefaultEffect restores walk clip speeds
                // before leaving the walk cycle.
                if (CanAttack())
                {
                    if (_back)
                    {
                        StartAttack();
                        SetDefaultEffect();
                        return;
                    }
                    else
                    {
                        for (byte i = 0; i < 2; i++)
                        {
                            if (_nextNode == Node.endNodes[i])
                            {
                                _currentNode = _nextNode;
                                if (Fertilizer.CanAttack(i))
                                {
                                    _target = i;
                                    StartAttack();
                                }
                                else if (Fertilizer.CanAttack((byte)(1 - i)))
                                {
                                    ChangeTarget((byte)(1 - i));
                                }
                                else
                                {
                                    StartEscape();
                                }
                                SetDefaultEffect();
                                return;
                            }
                        }
                    }
                }

                // Any other landing moves on to the next cell.
                goto case JUMP_ENEMY_PHASE.MOVE_TO_CELL;

            case JUMP_ENEMY_PHASE.CHANGE_START:
                _phase = JUMP_ENEMY_PHASE.CHANGE;
                PlayAnim((int)ANIM.JUMP_LOOP, _time);
                break;

            case JUMP_ENEMY_PHASE.CHANGE:
                _phase = JUMP_ENEMY_PHASE.CHANGE_END;
                PlayAnim((int)ANIM.JUMP_END, _time);
                break;

            case JUMP_ENEMY_PHASE.CHANGE_END:
                _currentNode = _nextNode;
                if (Fertilizer.CanAttack(_target))
                {
                    StartAttack();
                }
                else
                {
                    StartEscape();
                }
                break;

            case JUMP_ENEMY_PHASE.ATTACK_START:
                if (!_back)
                {
                    // Without an attack-loop clip, a front enemy deals a single hit and escapes.
                    // With one, it loops while the target can still be attacked, then switches to
                    // the other end or escapes.
                    if (animLength[(int)ANIM.ATTACK_LOOP] <= 0)
                    {
                        Fertilizer.MakeDamage(_target);
                        StartEscape();
                    }
                    else
                    {
                        if (Fertilizer.CanAttack(_target))
                        {
                            _phase = JUMP_ENEMY_PHASE.ATTACK_LOOP;
                            PlayAnim((int)ANIM.ATTACK_LOOP, _time);
                        }
                        else
                        {
                            if (Fertilizer.CanAttack((byte)(1 - _target)))
                            {
                                ChangeTarget((byte)(1 - _target));
                            }
                            else
                            {
                                StartEscape();
                            }
                        }
                    }
                }
                else
                {
                    // A back enemy's attack ends in its own fall death and 5.1 damage via
                    // Enemies.ApplyDamageBoss.
                    StartDeath(false);
                    Enemies.ApplyDamageBoss(5.1f);
                }
                break;

            // Each finished loop deals one hit and plays the attack sound, then re-checks the
            // target through the ATTACK_START branch.
            case JUMP_ENEMY_PHASE.ATTACK_LOOP:
                Fertilizer.MakeDamage(_target);
                PlaySound(ENEMY_SOUND.ATTACK);
                goto case JUMP_ENEMY_PHASE.ATTACK_START;

            case JUMP_ENEMY_PHASE.ESCAPE_START:
                _phase = JUMP_ENEMY_PHASE.ESCAPE;
                PlayAnim((int)ANIM.JUMP_LOOP, _time);
                break;

            case JUMP_ENEMY_PHASE.DEATH_START:
                // Without a death-loop clip, the enemy is removed as soon as the first death clip
                // ends.
                if (animLength[(int)ANIM.DEATH_LOOP] <= 0)
                {
                    Destroy(gameObject);
                }
                else
                {
                    _phase = JUMP_ENEMY_PHASE.DEATH_LOOP;
                    PlayAnim((int)ANIM.DEATH_LOOP, _time);
                    _startDeathPosition = transform.position;
                    // The velocity after falling from rest for the death clip's length is GRAVITY
                    // × that length, so the loop continues at the speed the fall reached.
                    _startDeathVelocity = CONST.GRAVITY * animLength[(int)ANIM.DEATH];
                }
                break;

            case JUMP_ENEMY_PHASE.DEATH_LOOP:
                PlayAnim((int)ANIM.DEATH_LOOP, _time);
                // Re-anchors the linear motion at the current position, because _time was just
                // reduced by the clip length.
                _startDeathPosition = transform.position;
                break;
        }
    }

    protected virtual bool CanAttack()
    {
        return true;
    }

    protected void StartDescent(byte position)
    {
        // Descent starts at column position + 4, from row 0 toward row 1, with no shelf, at zero
        // scale.
        _currentNode = new Node(position + 4, 0, null);
        _nextNode = new Node(position + 4, 1, null);
        transform.localScale = Vector3.zero;

        _phase = JUMP_ENEMY_PHASE.LAND_START;
        PlayAnim((int)ANIM.LAND_LOOP, _time);
    }

    protected void StartMoveInCell(Node node)
    {
        // At column 11, if GameLogic.ViewEnemy allows it, Pyrotechnist and Kamikaze are told to
        // fire.
        if (node.x == 11 && GameLogic.ViewEnemy(GetType()))
        {
            if (GetType() == typeof(Pyrotechnist))
            {
                ((Pyrotechnist)this).MustFire();
            }
            if (GetType() == typeof(Kamikaze))
            {
                ((Kamikaze)this).wick.MustFire();
            }
        }
        _currentNode = node;
        _phase = JUMP_ENEMY_PHASE.MOVE_IN_CELL;
        PlayAnim((int)ANIM.MOVE, _time);

        // Applies any freeze deferred by Freeze and then resets it to 0.
        if (_mustSetFreezeEffectTime >= 0)
        {
            Freeze(_mustSetFreezeEffectTime);
            _mustSetFreezeEffectTime = 0;
        }
    }

    protected virtual void StartMoveToCell(Node node)
    {
        _nextNode = node;
        // The enemy walks when the next node is on the same shelf and jumps when it changes shelf.
        if (_currentNode.shelf == _nextNode.shelf)
        {
            _phase = JUMP_ENEMY_PHASE.MOVE_TO_CELL;
            PlayAnim((int)ANIM.MOVE, _time);
        }
        else
        {
            _phase = JUMP_ENEMY_PHASE.JUMP_START;
            PlayAnim((int)ANIM.JUMP_START, _time);
        }
    }

    protected virtual bool StartSpecial()
    {
        return false;
    }

    protected virtual void StartSpecialEnd()
    {
        _phase = JUMP_ENEMY_PHASE.SPECIAL_END;
        PlayAnim((int)ANIM.SPECIAL_END, _time);
    }

    protected virtual void ChangeTarget(byte target)
    {
        _target = target;

        // Jumps from the end node just reached to the other end node.
        _currentNode = _nextNode;
        _nextNode = Node.endNodes[_target];

        _phase = JUMP_ENEMY_PHASE.CHANGE_START;
        PlayAnim((int)ANIM.JUMP_START, _time);
    }

    protected override void StartAttack()
    {
        base.StartAttack();

        _phase = JUMP_ENEMY_PHASE.ATTACK_START;
        PlayAnim((int)ANIM.ATTACK, _time);
    }

    protected virtual void StartEscape()
    {
        _phase = JUMP_ENEMY_PHASE.ESCAPE_START;
        // Mirrors the x scale so the enemy faces the other way while escaping.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        PlayAnim((int)ANIM.JUMP_START, _time);
    }

    protected override void StartDeath(bool burn)
    {
        base.StartDeath(burn);

        // Restores full size in case the enemy dies while still scaling up during its landing.
        if (_phase == JUMP_ENEMY_PHASE.LAND_START)
        {
            transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
        }

        if (burn)
        {
            _burnTime = 1;
            PlayAnim((int)ANIM.MOVE, 0);
            // Holds the walk pose at frame 0 while the burn plays out. The second walk clip is
            // frozen too if it exists.
            anim[animName[(int)ANIM.MOVE]].speed = 0;
            if (anim[animName[(int)ANIM.MOVE2]])
            {
                anim[animName[(int)ANIM.MOVE2]].speed = 0;
            }

            _burnMat = new Material(Prefabs.burnShader);
            _burnMat.mainTexture = Prefabs.burnTexture;
            _burnMat.SetTexture("_BurnTex", smr.sharedMaterial.mainTexture);
            _burnMat.mainTextureScale = new Vector2(1, 0.333f);
            _burnMat.mainTextureOffset = new Vector2(0, 0.666f);
            smr.sharedMaterial = _burnMat;
            foreach (SkinnedMeshRenderer addRenderer in smrAdd)
            {
                addRenderer.sharedMaterial = _burnMat;
            }

            _burnFX = (ParticleEmitter)Instantiate(Prefabs.burnFX);
            // Parented beside the enemy rather than under it, so the effect's transform does not
            // follow the enemy's own transform.
            _burnFX.transform.parent = transform.parent;
        }
        else
        {
            // A temporary node at row 20 sets the enemy's draw key to 20, and a front resort then
            // places it after entries of the same priority with a lower row.
            _currentNode = new Node(0, 20, null);
            Resort(true);

            _startDeathPosition = transform.position;
            _startDeathVelocity = Vector3.zero;
            _time = 0;

            _phase = JUMP_ENEMY_PHASE.DEATH_START;
            PlayAnim((int)ANIM.DEATH, _time);
        }
    }

    ///////////////////////////////////////////////////////////

    public override bool CanCollide()
    {
        // The enemy collides only while the phase value is below 15 and its next node is not left
        // of column 0.
        return base.CanCollide() && (byte)_phase < 15 && (_nextNode == null || _nextNode.x >= 0);
    }

    public bool IsDescent()
    {
        return (byte)_phase <= 2;
    }

    /// <summary>
    /// Slowdown and Freeze take effect only while the phase value is below 10.
    /// </summary>
    public override void Slowdown(float time)
    {
        if ((byte)_phase < 10)
        {
            base.Slowdown(time);
        }
    }

    public override void Poison(float time)
    {
        if ((byte)_phase < 15)
        {
            base.Poison(time);
        }
    }

    public override void Freeze(float time)
    {
        if ((byte)_phase < 10)
        {
            if (_phase == JUMP_ENEMY_PHASE.MOVE_IN_CELL || _phase == JUMP_ENEMY_PHASE.MOVE_TO_CELL)
            {
                base.Freeze(time);
            }
            else
            {
                // Outside walking, the freeze is stored and applied at the next StartMoveInCell,
                // keeping the longest request. For example, Freeze(2) followed by Freeze(1) stores
                // 2.
                _mustSetFreezeEffectTime = Mathf.Max(time, _mustSetFreezeEffectTime);
            }
        }
    }

    ///////////////////////////////////////////////////////////

    private void SaveDefaultValues()
    {
        // Records the original speeds of "mov" and "mov2" (if present) only once, before any
        // effect changes them, so SetDefaultEffect can restore them.
        if (_animSpeed == null && _animSpeed == null)
        {
            if (animLength[6] > 0)
            {
                _animSpeed = new float[2] { anim[_animName[2]].speed, anim[_animName[6]].speed };
            }
            else
            {
                _animSpeed = new float[1] { anim[_animName[2]].speed };
            }
        }
    }

    protected override void SetSlowdownEffect()
    {
        SaveDefaultValues();

        base.SetSlowdownEffect();

        // Slowdown halves the walk clip speeds, and freeze sets them to 0.
        anim[_animName[2]].speed = _animSpeed[0] * 0.5f;
        if (animLength[6] > 0)
        {
            anim[_animName[6]].speed = _animSpeed[1] * 0.5f;
        }
    }

    protected override void SetFreezeEffect()
    {
        SaveDefaultValues();

        base.SetFreezeEffect();

        anim[_animName[2]].speed = 0;
        if (animLength[6] > 0)
        {
            anim[_animName[6]].speed = 0;
        }
    }

    protected override void SetDefaultEffect()
    {
        base.SetDefaultEffect();

        // Speeds are restored only if an effect has recorded them.
        if (_animSpeed != null)
        {
            anim[_animName[2]].speed = _animSpeed[0];
            if (animLength[6] > 0)
            {
                anim[_animName[6]].speed = _animSpeed[1];
            }
        }
    }

    protected override float GetCoef()
    {
        float coef = base.GetCoef();

        // During walking, slowdown forces 0.5 and takes priority over freeze, which forces 0. In
        // other phases the base coefficient is kept.
        if (_phase == JUMP_ENEMY_PHASE.MOVE_TO_CELL || _phase == JUMP_ENEMY_PHASE.MOVE_IN_CELL)
        {
            if (_slowdownTime > 0)
            {
                coef = 0.5f;
            }
            else if (_freezeTime > 0)
            {
                coef = 0;
            }
        }

        return coef;
    }

    ///////////////////////////////////////////////////////////

    public bool IsOnShelf(Shelf shelf)
    {
        // In phase values 3–5 and 8–9 the current node's shelf is checked. During JUMP_END the
        // landing node's shelf is checked instead.
        if (((byte)_phase >= 3 && (byte)_phase <= 5) ||
            ((byte)_phase > 7 && (byte)_phase <= 9))
        {
            return _currentNode.shelf == shelf;
        }
        else if (_phase == JUMP_ENEMY_PHASE.JUMP_END)
        {
            return _nextNode.shelf == shelf;
        }
        else
        {
            return false;
        }
    }

    public override bool PumpkinCollide(Node node)
    {
        if (((byte)_phase >= 3 && (byte)_phase <= 5) ||
            ((byte)_phase > 7 && (byte)_phase <= 9) ||
            _phase == JUMP_ENEMY_PHASE.ATTACK_START || _phase == JUMP_ENEMY_PHASE.ATTACK_LOOP)
        {
            // True when the enemy's node lies in the 3×3 block around the given node. For example,
            // node (5,2) matches x 4–6 and y 1–3.
            return _currentNode.x <= node.x + 1 && _currentNode.x >= node.x - 1 &&
                _currentNode.y <= node.y + 1 && _currentNode.y >= node.y - 1;
        }
        else if (_phase == JUMP_ENEMY_PHASE.JUMP_END)
        {
            return _nextNode.x <= node.x + 1 && _nextNode.x >= node.x - 1 &&
                _nextNode.y <= node.y + 1 && _nextNode.y >= node.y - 1;
        }
        else
        {
            return false;
        }
    }

    ///////////////////////////////////////////////////////////

    public override bool CanEat()
    {
        // The enemy can be eaten only while the phase value is below 13.
        return base.CanEat() && (byte)_phase < 13;
    }

    public override void StartEat()
    {
        base.StartEat();

        // Stops the current clip where it is.
        anim[animName[_currentAnim]].speed = 0;
    }
}

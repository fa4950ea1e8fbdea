/*
 * Runs a collectible that falls with gravity, comes to rest on the first shelf it meets while
 * descending, and fades away after seven seconds. Each instance registers in a static list from
 * Awake to OnDestroy. Start draws its type from Bonuses and picks the matching sprite cell. Update
 * moves it, tests shelves and sets its alpha. A tap inside its radius applies the bonus through
 * GameLogic, spawns an effect and destroys the object, and the last destruction can end the level.
 */
using UnityEngine;
using System.Collections;

public class Bonus : InputElementBase
{
    #region static

    /// <summary>
    /// Every Bonus adds itself in Awake and removes itself in OnDestroy, so the list holds only
    /// live bonuses; OnDestroy reads its count to decide the level end.
    /// </summary>
    public static ArrayList all = new ArrayList();
    /// <summary>
    /// Texture offsets into a sprite sheet, indexed by the numeric value of BONUS_TYPE in Start, so
    /// each type used must map to one of these eight entries.
    /// </summary>
    static Vector2[] _offset = {
        new Vector2(0.5f, 0.75f),
        new Vector2(0.25f, 0.5f),
        new Vector2(0.75f, 0.75f),
        new Vector2(0.25f, 0.25f),
        new Vector2(0.5f, 0.5f),
        new Vector2(0.75f, 0.5f),
        new Vector2(0, 0.5f),
        new Vector2(0, 0.25f),

    };

    public static void Add(Bonus bonus)
    {
        all.Add(bonus);
    }

    public static void Remove(Bonus bonus)
    {
        all.Remove(bonus);
    }
    #endregion static

    public override void Awake()
    {
        base.Awake();
        Add(this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Remove(this);

        // The level is won only when a bonus limit is set (totalCount above zero), this was the
        // last live bonus, the spawner has released its full quota, and AeroBase.all is empty.
        if (GameLogic.bonusChanses != null && GameLogic.bonusChanses.totalCount > 0 && all.Count <= 0 && Bonuses.count >= GameLogic.bonusChanses.totalCount && AeroBase.all.Count == 0)
        {
            GameLogic.GameOver(true);
        }
    }

    protected const float SIZE = 0.5f;

    private BONUS_TYPE _type;
    private float _time;
    private Vector3 _startPosition;
    private bool _fall = true;

    public float startSpeed;

    public Transform effect;

    public void Start()
    {
        // Drawing the type here also advances the coin counters in Bonuses, so coin caps count
        // bonuses when they appear, not when they are collected.
        _type = Bonuses.GetBonusType();

        if (_type == BONUS_TYPE.EARTHQUAKE)
        {
            GameLogic.ViewEnemy(GetType());
        }

        renderer.material.mainTextureOffset = _offset[(int)_type];
        _startPosition = transform.position;
        // This is the same depth used by the shelf snap in Update, so z stays fixed while falling
        // and resting.
        _startPosition.z = -7.7f;
        // The visual diameter is CHARACTER_SIZE_MULTIPLIER*SIZE, and the hit and collision radius
        // elsewhere is half of it.
        transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * Bonus.SIZE;
    }

    /// <summary>
    /// Piecewise linear interpolation over CONST.BONUS_FLASH_TIMES and BONUS_FLASH_VALUES. It finds
    /// the first segment whose end time is at or above position and blends that segment's two
    /// values, so a position halfway between two times gives the mean of their values. A position
    /// past the last time returns 0.
    /// </summary>
    private static float getFlastValue(float position)
    {
        float value = 0;
        for (byte i = 1; i < CONST.BONUS_FLASH_TIMES.Length; i++)
        {
            if (position <= CONST.BONUS_FLASH_TIMES[i])
            {
                float time = (position - CONST.BONUS_FLASH_TIMES[i - 1]) / (CONST.BONUS_FLASH_TIMES[i] - CONST.BONUS_FLASH_TIMES[i - 1]);
                value = (1 - time) * CONST.BONUS_FLASH_VALUES[i - 1] + time * CONST.BONUS_FLASH_VALUES[i];

                break;
            }
        }

        return value;
    }

    public void Update()
    {
        if (GameLogic.isEnd)
        {
            ((Transform)(Instantiate(effect))).position = transform.position - 0.5f * Vector3.forward;
            Destroy(gameObject);
            return;
        }

        if (GameLogic.isPause)
        {
            return;
        }
        _time += Time.deltaTime;

        if (_fall)
        {
            Vector3 preVector = transform.position;
            // Ballistic path recomputed from _time each frame: start + startSpeed*up*t +
            // 0.25*GRAVITY*CELL_SIZE.y*t².
            transform.position = _startPosition + (startSpeed * Vector3.up + 0.25f * _time * CONST.GRAVITY * CONST.CELL_SIZE.y) * _time;
            Vector3 currentVector = transform.position;

            TorreNor.Circle bonusCircle = new TorreNor.Circle(new Vector2(transform.position.x, transform.position.y), CONST.CHARACTER_SIZE_MULTIPLIER * 0.5f * Bonus.SIZE);

            // Shelves are tested only while moving down, so a bonus thrown upward passes through
            // shelves on its way up.
            if (currentVector.y <= preVector.y)
            {
                foreach (Shelf shelf in Shelf.all)
                {
                    TorreNor.IntersectResult result = shelf.IsCollision(bonusCircle);
                    if (result.isExist)
                    {
                        // Snaps to rest on the contact point, lifted by the radius, and clearing
                        // _fall freezes it there for the rest of its life.
                        transform.position = (Vector3)result.position + CONST.CHARACTER_SIZE_MULTIPLIER * 0.5f * Bonus.SIZE * Vector3.up - 7.7f * Vector3.forward;
                        _fall = false;
                        break;
                    }
                }
            }
        }

        // Normalized age: 1 is reached at _time 7, after which the bonus is removed; it is also
        // removed once it drops below the centre of row 9.
        float position = _time / 7f;

        if (position > 1 || transform.position.y < PathClass.YToCellCenterY(9))
        {
            Destroy(gameObject);
        }

        var color = renderer.material.color;
        color.a = getFlastValue(position);

        renderer.material.color = color;
    }

    bool HitTest(Vector2 position)
    {
        Vector2 offset = new Vector2(transform.position.x, transform.position.y) - position;
        return (offset.magnitude <= CONST.CHARACTER_SIZE_MULTIPLIER * 0.5f * Bonus.SIZE);
    }

    public override PRIORITY priority
    {
        get
        {
            return PRIORITY.BONUS;
        }
    }


    /// <summary>
    /// Returns this when the tap hit and consumed the bonus, null otherwise.
    /// </summary>
    public override InputElementBase Press(Vector2 position)
    {
        if (base.Press(position) == null)
            return null;

        if (GameLogic.isPause)
        {
            return null;
        }
        if (HitTest(position))
        {
            // The achievement counter advances only for bonuses caught in mid-air, not for ones
            // resting on a shelf.
            if (_fall)
            {
                APvDZ_Progress.IncParam(ACHIEVEMENT.BONUS);
            }
            COMICS_TEXT text = COMICS_TEXT.UNKNOWN;
            switch (_type)
            {
                case BONUS_TYPE.HEALTH:
                    {
                        text = COMICS_TEXT.SEEDS;
                    }
                    break;
                case BONUS_TYPE.FROZE:
                    {
                        text = COMICS_TEXT.FREEZE;
                    }
                    break;
                case BONUS_TYPE.SLOW:
                    {
                        text = COMICS_TEXT.STUN;
                    }
                    break;
                case BONUS_TYPE.COIN_SILVER:
                    {
                        text = COMICS_TEXT.COINS_SILVER;
                    }
                    break;
                case BONUS_TYPE.COIN_GOLD:
                    {
                        text = COMICS_TEXT.COINS_GOLD;
                    }
                    break;
                case BONUS_TYPE.POISON:
                    {
                        text = COMICS_TEXT.POISON;
                    }
                    break;
                case BONUS_TYPE.EARTHQUAKE:
                    {
                        text = COMICS_TEXT.ROCKS;
                    }
                    break;

            }
            // Types without a case keep UNKNOWN and show no text.
            if (text != COMICS_TEXT.UNKNOWN)
            {
                ComicsText.Appearance(transform.position, text);
            }

            GameLogic.TakeBonus(_type);
            Transform effect = (Transform)Instantiate(this.effect);
            effect.position = transform.position - 0.5f * Vector3.forward;
            Destroy(gameObject);
            return this;
        }

        return null;
    }
}

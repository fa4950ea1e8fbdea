/*
 * Spawns bonus carriers on a random timer and picks the type of each bonus from the level's
 * configured chances. The single scene instance is reached through static members. StartLevel
 * resets it for each level, Update counts down to each spawn, and GetBonusType, called by every
 * new Bonus, draws a type from chances adjusted by GetChanses. Static counters track released
 * carriers and coins against the level's limits.
 */
using UnityEngine;

public class Bonuses : MonoBehaviour
{
    private static Bonuses _this = null;

    public static int count;
    public static int goldCount;
    public static int silverCount;

    public static bool canShake;

    private float _aeroBonusTime;
    private float _reloatTime;

    public void Awake()
    {
        _this = this;
    }

    public void OnDestroy()
    {
        _this = null;
    }

    public static void StartLevel()
    {
        if (_this == null)
        {
            Debug.LogError("Bonuses NULL!");
            return;
        }

        // The children are the parachutes parented in Update, so this clears carriers left from
        // the previous level.
        foreach (Transform parashute in _this.transform)
        {
            Destroy(parashute.gameObject);
        }
        _this._aeroBonusTime = GameLogic.bonusChanses.maxTime;
        count = 0;
        goldCount = 0;
        silverCount = 0;
        canShake = false;
        _this._reloatTime = 0;
    }

    public void Update()
    {
        // Because && binds tighter than ||, spawning stops on pause, at the end, or once a
        // positive totalCount has been reached; a totalCount of zero means no limit.
        if (GameLogic.isPause || GameLogic.isEnd || GameLogic.bonusChanses.totalCount > 0 && count >= GameLogic.bonusChanses.totalCount)
        {
            return;
        }
        // The countdown runs only while positive, so a maxTime of zero or less at StartLevel means
        // no carriers spawn that level.
        if (_aeroBonusTime > 0)
        {
            _aeroBonusTime -= Time.deltaTime;

            if (_aeroBonusTime <= 0)
            {
                BonusChanses chanses = GetChanses();

                if (chanses.total > 0)
                {
                    // Uses prefab 0 with probability chanses.aerobomb, otherwise prefab 1; the
                    // timer below is rescheduled even when nothing spawns.
                    Parachute newParachute = (Parachute)Instantiate(Prefabs.aeroPrafab[Random.value < chanses.aerobomb ? 0 : 1]);
                    newParachute.transform.position = new Vector3(50, 0, 0);
                    newParachute.transform.parent = transform;
                    count++;
                }
                else
                {
                    Debug.Log("no need bonus");
                }

                // The next delay is uniform in [minTime, maxTime], e.g. 4 + (10 - 4) * 0.5 = 7 s.
                _aeroBonusTime = chanses.minTime + (chanses.maxTime - chanses.minTime)*Random.value;

            }
        }

        if (_reloatTime > 0)
        {
            _reloatTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Works on a copy of GameLogic.bonusChanses, so the level settings stay unchanged. Health is
    /// zeroed at fertilizer count 6 and boosted at 2 or fewer. Each coin type is zeroed once its
    /// positive cap is reached, and earthquake is zeroed while canShake is set.
    /// </summary>
    static BonusChanses GetChanses()
    {
        var nowChanses = new BonusChanses(GameLogic.bonusChanses);

        if (Fertilizer.GetCount() == 6)
        {
            nowChanses[(int)BONUS_TYPE.HEALTH] = 0;
        }
        else if (Fertilizer.GetCount() <= 2)
        {
            nowChanses[(int)BONUS_TYPE.HEALTH] *= CONST.FERTILIZER_EXTRA_MUL;
        }

        if (nowChanses.coinSilverCount > 0 && silverCount >= nowChanses.coinSilverCount)
            nowChanses[(int)BONUS_TYPE.COIN_SILVER] = 0;
        if (nowChanses.coinGoldCount > 0 && goldCount >= nowChanses.coinGoldCount)
            nowChanses[(int)BONUS_TYPE.COIN_GOLD] = 0;
        if (canShake)
        {
            nowChanses[(int)BONUS_TYPE.EARTHQUAKE] = 0;
        }

        nowChanses.Normalize();

        return nowChanses;
    }

    /// <summary>
    /// Roulette selection walks the cumulative weights until they reach Random.value; e.g. weights
    /// 0.5, 0.3, 0.2 with value 0.6 pick index 1 (sums 0.5, then 0.8). If the weights never reach
    /// the value, silver is returned.
    /// </summary>
    public static BONUS_TYPE GetBonusType()
    {
        float value = Random.value;
        float sum = 0;

        var nowChanses = GetChanses();

        for (int i = 0; i < (int)BONUS_TYPE.TOTAL; i++)
        {
            sum += nowChanses[i];
            if (value <= sum)
            {
                if (i == (int)BONUS_TYPE.COIN_SILVER)
                    silverCount++;
                else if (i == (int)BONUS_TYPE.COIN_GOLD)
                    goldCount++;

                return (BONUS_TYPE)i;
            }
        }

        Debug.Log("f#ck!");

        return BONUS_TYPE.COIN_SILVER;
    }

    public static void Reload()
    {
        _this._reloatTime = 10f;
    }

    public static bool isReload
    {
        get { return _this._reloatTime > 0; }
    }
}

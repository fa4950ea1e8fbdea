/*
 * Drives the timer and tap target of a kamikaze's wick. _time counts down a random delay and
 * lights the wick when it crosses zero. Negative values then step through phases: growing in to
 * -0.75, fully lit to -1.75, and fading to -2.5, after which Start rolls a new delay. While fully
 * lit, a tap detonates the kamikaze. Disable and MustFire reshape this timeline from outside.
 */
using UnityEngine;

public class KamikazeWick : InputElementBase
{
    public Kamikaze kamikaze;

    public Transform center;

    public Shader shader;
    public Renderer mr;

    private float _time;

    private bool _neverStopFire;

    private float _timeScalse = 1;

    public override PRIORITY priority
    {
        get
        {
            return PRIORITY.EMENY;
        }
    }

    bool HitTest(Vector2 position)
    {
        if (GameLogic.isPause)
        {
            return false;
        }
        Vector2 offset = new Vector2(center.position.x, center.position.y) - position;

        return (offset.sqrMagnitude <= 0.4f * CONST.CELL_RADIUS);
    }

    public override InputElementBase Press(Vector2 position)
    {

        // Only a fully lit wick, past -0.75, can be tapped to explode.
        if (HitTest(position) && _time < -0.75f && kamikaze.WickEnabled())
        {
            Boom.Show(transform.position, 2 * CONST.CELL_RADIUS, 5.1f,true, 0, true);
            Destroy(kamikaze.gameObject);
            return this;
        }

        return null;
    }
    private void Start()
    {
        float minTime = GameLogic.kamikazeParameter.wickTimeMin >0 ? GameLogic.kamikazeParameter.wickTimeMin : 5f;
        float maxTime = GameLogic.kamikazeParameter.wickTimeMax >0 ? GameLogic.kamikazeParameter.wickTimeMax : 20f;

        // The delay is uniform between min and max, with 5 and 20 s used when the parameters are
        // not positive; e.g. Random 0.4 gives 5 + 15 * 0.4 = 11 s.
        _time = Random.value * (maxTime - minTime) + minTime;
        mr.material.shader = shader;
        mr.enabled = false;
    }

    private void FireWick()
    {
        mr.material.shader = shader;
        mr.enabled = true;
        kamikaze.FireWick();
    }

    /// <summary>
    /// A lit wick jumps to the matching point of the fade-out: during grow-in, -0.3 becomes -2.2,
    /// where the fade alpha (2.5 - 2.2) / 0.75 = 0.4 equals the grow alpha. Past grow-in it starts
    /// fading from -1.75. A scale of 0.75/time stretches the 0.75 s fade to time seconds, and an
    /// unlit wick stops counting down.
    /// </summary>
    public void Disable(float time)
    {
        if (_time < 0)
        {
            if (_time > -0.75f)
            {
                _time = -2.5f - _time;
            }
            else
            {
                _time = -1.75f;
            }
            _timeScalse = 0.75f / time;
        }
        else
        {
            _timeScalse = 0;
        }
    }

    /// <summary>
    /// Puts an unlit wick 1.5 s from lighting, and holds a lit wick at full until -3.25 before it
    /// fades.
    /// </summary>
    public void MustFire()
    {
        if (_time > 0)
        {
            _time = 1.5f;
        }
        _neverStopFire = true;
    }

    public void LateUpdate()
    {
        if (!GameLogic.isPause && kamikaze.WickEnabled())
        {
            float prev = _time;
            _time -= Time.deltaTime * _timeScalse;

            // A sign change or zero between frames marks the moment the countdown crosses zero.
            if (prev * _time <= 0)
            {
                FireWick();
            }

            if (_time < 0)
            {
                float m = 1;
                Color c = Color.white;
                if (kamikaze.health > 0)
                {
                    c = mr.material.color;
                }
                if (_time > -0.75f)
                {
                    // The 0.4/0.4 factor cancels, so the scale factor rises from 1 to 1.5 as alpha
                    // goes from 0 to 1.
                    m -= 0.5f * _time / 0.75f * 0.4f / 0.4f;
                    c.a = -_time / 0.75f;

                }
                else if (_time < -1.75f && !_neverStopFire)
                {
                    m += 0.5f * (2.5f + _time) / 0.75f * 0.4f / 0.4f;
                    c.a = (2.5f + _time) / 0.75f;
                }
                else
                {
                    m += 0.5f;
                    c.a = 1;
                    if (_neverStopFire)
                    {
                        // This is true only on the first frame of the held phase, so the hint is
                        // set once per hold.
                        if (prev > -0.75f)
                        {
                            ((InterfaceAPvDZ)InputManager.Interface).SetHint(5);
                        }
                        if(_time <= -3.25f)
                        {
                            _neverStopFire = false;
                            _time = -1.75f;
                        }
                    }
                }
                gameObject.transform.localScale *= m;

                if (kamikaze.health > 0)
                {
                    mr.material.color = c;
                }
            }

            if (_time <= -2.5f && !_neverStopFire)
            {
                Start();
            }
        }
    }
}

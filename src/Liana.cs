/*
 * Moves a short-lived object for 1.2 unpaused seconds and then destroys it: big ones rise with
 * growing speed, and small ones drift up-left while spinning.
 */
using UnityEngine;

public class Liana : MonoBehaviour
{
    private float _time;
    private Vector3 _startPosition = Vector3.zero;

    public bool isBig;

    public void LateUpdate()
    {
        if (GameLogic.isPause)
        {
            return;
        }

        // The first unpaused frame records the start position, with zero treated as not yet set.
        if (_startPosition == Vector3.zero)
        {
            _startPosition = transform.position;
        }

        _time += Time.deltaTime;

        if (isBig)
        {
            transform.position = _startPosition + CONST.CELL_RADIUS * new Vector3(0, 5 * _time) * _time;
        }
        else
        {
            transform.eulerAngles -= Vector3.forward * Time.deltaTime * 60;
            transform.position = _startPosition + CONST.CELL_RADIUS * new Vector3(-5, 5) * _time;
        }

        if (_time > 1.2f)
        {
            Destroy(gameObject);
        }
    }
}

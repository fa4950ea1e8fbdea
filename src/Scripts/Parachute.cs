/*
 * Moves a bonus carrier straight down from a random column above the field, swinging up to 30
 * degrees. It is destroyed below row 9 and reported as seen once it passes row 0.
 */
using UnityEngine;

public class Parachute : MonoBehaviour
{
    protected const float SIZE = 0.91f;

    private float _time;

    private Vector3 _startPosition;

    private float _speed = 1.8f;

    private bool wasView;


    public void Start()
    {

        // The column is (int)(Random.value*6)+4 at row -2, two rows above row 0, and the speed
        // varies by ±10%.
        _startPosition = PathClass.XYToCellCenter((int)(Random.value * 6) + 4, -2) - (7.6f + 0.2f * Random.value) * Vector3.forward;
        _speed *= Random.value * 0.2f + 0.9f;
        transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * Parachute.SIZE;
    }


    public void Update()
    {
        if (GameLogic.isPause)
        {
            return;
        }
        _time += Time.deltaTime;

        transform.position = (_startPosition - _time * Vector3.up * _speed * CONST.CELL_SIZE.y);
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(_time) * 30f);

        if (transform.position.y < PathClass.YToCellCenterY(9))
        {
            Destroy(gameObject);
        }
        if (!wasView)
        {
            if (transform.position.y < PathClass.YToCellCenterY(0))
            {
                wasView = true;
                GameLogic.ViewEnemy(GetType());
            }
        }
    }

}

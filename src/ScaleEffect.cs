/*
 * Linearly scales a GameObject's x and y from a start value to an end value over a duration. It
 * advances by the fixed time step, so its owner must call Update once per fixed step. It starts
 * idle because Init sets the clock to the end, and nothing happens until Restart.
 */
using UnityEngine;

public class ScaleEffect
{
    float _Time = 0.0f;
    GameObject _GameObject;
    float _StartScale = 1.0f;
    float _EndScale = 1.0f;
    float _Duration = 1.0f;
    public ScaleEffect(GameObject game_object, float start_scale, float end_scale, float duration)
    {
        Init(game_object, start_scale, end_scale, duration);
    }

    public void Init(GameObject game_object, float start_scale, float end_scale, float duration)
    {
        _GameObject = game_object;
        _StartScale = start_scale;
        _EndScale = end_scale;
        _Duration = duration;

        _Time = duration;
    }

    public void Stop()
    {
        _Time = _Duration;
    }

    public void Restart()
    {
        _Time = 0.0f;
    }

    public void Update()
    {
        if (_Time < _Duration)
        {
            _Time += Time.fixedDeltaTime;
            if (_Time >= _Duration) _Time = _Duration;

            // Example: start 1, end 2 and duration 0.5 give a scale of 1.2 after 0.1 s; z is
            // always set to 1.
            float scale = _StartScale + (_EndScale - _StartScale) * _Time / _Duration;

            _GameObject.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}

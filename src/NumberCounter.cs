/*
 * Shows a number as integer text that climbs toward TargetNumber once per physics tick, in steps
 * of 100 while 100 or more remain and 10 otherwise, clamped so it never overshoots. Lowering the
 * target snaps the number down at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberCounter : MonoBehaviour
{
    float _TargetNumber;

    Text Text;

    float _Speed = 100.0f;
    float _Number = -1;

    public float Speed
    {
        get { return _Speed; }
        set { _Speed = value; }
    }

    public float Number
    {
        get { return _Number; }
        set
        {
            _Number = value;
            // Reads the Text component directly, so this works even before Start has cached it.
            this.GetComponent<Text>().text = ((int)_Number).ToString();
        }
    }

    public float TargetNumber
    {
        get { return _TargetNumber; }
        set
        {
            _TargetNumber = value;
            if (_TargetNumber < _Number)
            {
                _Number = _TargetNumber;
                this.GetComponent<Text>().text = ((int)_Number).ToString();
            }
        }
    }

    void Start()
    {
        Text = this.gameObject.GetComponent<Text>();
    }

    void Reset(float number)
    {
        _Number = 0;
        _TargetNumber = 0;
    }

    void FixedUpdate()
    {
        // Counting from 0 to 250 shows 100, 200, then 210 up to 250, which takes seven ticks.
        if (_Number < _TargetNumber)
        {
            float dif = _TargetNumber - _Number;
            if(dif >= 100)
            {
                _Number += 100;
            }
            else
            {
                _Number += 10;
            }
            if (_Number > _TargetNumber) { _Number = _TargetNumber; }
            Text.text = ((int)_Number).ToString();
        }
    }
}

/*
 * Resizes an object's x scale toward Target as a fraction of Max, keeping y and z, at a rate of
 * Max per second, so a full sweep takes one second.
 */
using UnityEngine;

public class PercentBar : MonoBehaviour
{
    private Vector3 OriginalScale;
    private float _Max = 1;
    public float Max
    {
        get { return _Max; }
        set { _Max = value; }
    }
    private float _Target = 1;
    public float Target
    {
        get { return _Target; }
        set
        {
            // Target is clamped into 0..Max against the Max in force when it is set.
            _Target = value;
            if (_Target < 0) _Target = 0;
            if (_Target > Max) _Target = Max;
        }
    }

    float Current = 1;

    void Start()
    {
        OriginalScale = transform.localScale;
    }

    void FixedUpdate()
    {
        if (Current < Target)
        {
            // Example: Max 100 with a 0.02 s fixed step adds 2 per step, so rising from 0 to 100
            // takes 50 steps.
            Current += Max * Time.fixedDeltaTime;
            if (Current > Target) Current = Target;
            transform.localScale = new Vector3((OriginalScale.x * Current / Max), OriginalScale.y, OriginalScale.z);
        }
        else if (Current > Target)
        {
            Current -= Max * Time.fixedDeltaTime;
            if (Current < Target) Current = Target;
            // Current starts at 1 whatever Max is, and Max can change later, so Current is also
            // capped at Max here.
            if (Current > Max) Current = Max;
            transform.localScale = new Vector3((OriginalScale.x * Current / Max), OriginalScale.y, OriginalScale.z);
        }
    }
}

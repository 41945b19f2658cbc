/*
 * Swings the object back and forth about z by up to Range degrees each side, with its phase
 * advancing at Speed radians per second.
 */
using UnityEngine;

public class RocketController : MonoBehaviour
{
    public float Range;
    public float Speed;
    private float Angle;
    
    void Start()
    {
    
    }

    void FixedUpdate()
    {
        Angle += Time.fixedDeltaTime * Speed;
        transform.localRotation = Quaternion.AngleAxis(Mathf.Sin(Angle) * Range, new Vector3(0, 0, 1));
    }
}

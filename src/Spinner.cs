/*
 * Spins the object about z at Speed degrees per second, starting from Angle and keeping the stored
 * angle within 0 to 360.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public float Speed = 50;
    private float angle;
    public float Angle = 0;

    void Start()
    {
        angle = Angle;
    }
    
    void FixedUpdate()
    {
        transform.rotation = Quaternion.Euler(0, 0, angle);
        angle += Speed * Time.fixedDeltaTime;
        if (angle > 360) angle -= 360;
        else if (angle < 0) angle += 360;
    }
}

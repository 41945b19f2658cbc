/*
 * Swings the object along x or y around its start position by up to Range. It also tilts the
 * object with the same sine, by up to 180×RotationSpeed degrees.
 */
using UnityEngine;

public class SineController : MonoBehaviour
{
    public bool Vertical;
    private float Angle = 0;
    private Vector3 Position;

    public float Range = 10;    // Distance to travel
    public float Speed = 1;     // Angle change in seconds
    public float RotationSpeed = 1;

	void Start()
    {
        Position = transform.localPosition;
	}
	
	void FixedUpdate()
    {
        float dt = Speed * Time.fixedDeltaTime;
        Angle += dt;

        if (Vertical) transform.localPosition = new Vector3(Position.x, Position.y + (Mathf.Sin(Angle) * Range), Position.z);
        else transform.localPosition = new Vector3(Position.x + (Mathf.Sin(Angle) * Range), Position.y, Position.z);

        // The tilt uses the negated sine, so it is zero at the start position and has the opposite
        // sign to the offset.
        transform.localRotation = Quaternion.AngleAxis(-Mathf.Sin(Angle) * (180 * RotationSpeed), new Vector3(0, 0, 1));
	}
}

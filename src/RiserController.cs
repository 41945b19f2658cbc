/*
 * Scrolls an object along one axis at Speed and moves it by a fixed jump when it passes a limit.
 * At the same time it rocks the object about z on a sine whose phase is jittered at random.
 */
using UnityEngine;

public class RiserController : MonoBehaviour
{
    public float Speed;
    public float Min;
    public float Max;
    private float Timer;
    public float RockScale = 2;
    public float RockSpeed = 1;
    public float RandomScale = 1;
    public bool Vertical = true;

    void FixedUpdate()
    {
        if (Vertical)
        {
            // On this path a positive Speed moves the object down, while on the horizontal path it
            // moves it right.
            transform.localPosition -= new Vector3(0, Time.fixedDeltaTime * Speed, 0);
            if (Speed < 0)
            {
                // Min and Max act both as limits and as jump sizes; e.g. with Min -100, Max 500
                // and Speed 10 the object falls past y -100 and is moved up by 500 to about 400.
                if (transform.localPosition.y > Max) transform.localPosition -= new Vector3(0, Min, 0);
            }
            else
            {
                if (transform.localPosition.y < Min) transform.localPosition += new Vector3(0, Max, 0);
            }
        }
        else
        {
            transform.localPosition += new Vector3(Time.fixedDeltaTime * Speed, 0, 0);
            if (Speed > 0)
            {
                if (transform.localPosition.x > Max) transform.localPosition -= new Vector3(Min, 0, 0);
            }
            else
            {
                if (transform.localPosition.x < Min) transform.localPosition += new Vector3(Max, 0, 0);
            }
        }

        // Rocks up to 20×RockScale degrees either way.
        transform.localRotation = Quaternion.AngleAxis((Mathf.Sin(Timer * RockSpeed) * 20 * RockScale), new Vector3(0, 0, 1));
        // The random nudge added to Timer on each step keeps the rocking from being perfectly
        // regular.
        Timer += Time.fixedDeltaTime * RockScale + Random.Range(-0.06f * RandomScale, 0.06f * RandomScale);
    }
}

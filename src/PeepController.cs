/*
 * Makes the object dip down and come back up once per cycle, and each cycle lasts a random 2 to 4
 * seconds.
 */
using UnityEngine;

public class PeepController : MonoBehaviour
{
    Vector3 Position;
    float Timer;
    public float Distance = 5;

    void Start()
    {
        Position = transform.localPosition;
    }

    void FixedUpdate()
    {
        Timer -= Time.fixedDeltaTime;
        if (Timer < 0)
        {
            Timer += 2 + Random.Range(0, 3);
            transform.localPosition = Position;
        }
        if (Timer < 1)
        {
            // Over the last second Timer runs from 1 to 0, so the sine goes 0, 1, 0; at Timer 0.5
            // the object sits a full Distance below its start.
            float a = Timer * Mathf.PI;
            transform.localPosition = Position - new Vector3(0, (Mathf.Sin(a) * Distance), 0);
        }
    }
}

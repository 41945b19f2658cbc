/*
 * Keeps the object hidden at zero scale, and every 3 to 5 seconds shows it for half a second while
 * spinning it and fading its alpha on a sine.
 */
using UnityEngine;
using UnityEngine.UI;

public class Twinkle2Controller : MonoBehaviour
{
    float TwinkleTimer;
    float Angle;
    Vector3 Scale;
    Image Image;

    void Start()
    {
        Scale = transform.localScale;
        Image = GetComponent<Image>();
    }

    void FixedUpdate()
    {
        TwinkleTimer -= Time.fixedDeltaTime;
        if (TwinkleTimer <= 0)
        {
            TwinkleTimer = Random.Range(3f, 5f);
            transform.localScale = Vector3.zero;
        }
        else if (TwinkleTimer <= 0.5f)
        {
            transform.localScale = Scale;
            // The timer runs from 0.5 to 0, so alpha rises from 0 to 1 at 0.25 and falls back to
            // 0.
            Image.color = new Color(1, 1, 1, Mathf.Sin(TwinkleTimer * 2 * Mathf.PI));
            Angle += Time.fixedDeltaTime * 100;
            transform.localRotation = Quaternion.AngleAxis(Angle, new Vector3(0, 0, 1));
        }
    }
}

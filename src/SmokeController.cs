/*
 * Animates one pooled smoke puff. On each fixed step it fades the Image and, depending on Type 0
 * to 3, makes the puff rise, wobble or grow. It deactivates itself once faded out so the pool can
 * reuse it. Restart sets the starting opacity and scale for each type, so Type must be set before
 * Restart runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmokeController : MonoBehaviour
{
    public int Type { set { _Type = value; } }
    public float Speed
    {
        // Scales the given speed by screen height against 768; e.g. 120 on a 1536-pixel-tall
        // screen gives 240 per second. The default of 120 is not scaled.
        set { _Speed = value * Screen.height / 768.0f; }
    }

    private Image Image;
    private float Opacity = 2;
    private float angle = 0;
    private Vector3 Scale = new Vector3(1, 1, 1);
    private int _Type;
    private float _Speed = 120;

    void Start()
    {
        transform.localScale = Scale;
        Image = gameObject.GetComponent<Image>();

        Restart();
    }

    public void Restart()
    {
        // Opacity starts at 2 for most types, so alpha stays at or above 1 for about the first
        // second before the fade shows.
        Opacity = 2;
        Scale = new Vector3(1, 1, 1);

        if (_Type == 2)
        {
            Opacity = 0.5f;
            Scale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        else if (_Type == 3)
        {
            Scale = new Vector3(0.6f, 0.6f, 0.6f);
        }

        transform.localScale = Scale;
    }

    void FixedUpdate()
    {
        if (_Type == 0)
        {
            Opacity -= 1 * Time.fixedDeltaTime;
            transform.position += new Vector3(0, _Speed * Time.fixedDeltaTime, 0);
            transform.localScale = Scale + new Vector3(Mathf.Sin(angle) * 0.5f, 0, 0);
            angle += 5 * Time.fixedDeltaTime;
            if (angle > 2 * Mathf.PI)
            {
                angle -= 2 * Mathf.PI;
            }
        }
        else if (_Type == 1)
        {
            Opacity -= 2 * Time.fixedDeltaTime;
            transform.localScale = Scale;
            // Growth is per fixed step rather than per second, so a shorter fixed step makes the
            // puff grow faster.
            Scale += new Vector3(0.01f, 0.01f, 0.01f);
        }

        if (_Type == 2)
        {
            Opacity -= 1 * Time.fixedDeltaTime;
            transform.position += new Vector3(0, _Speed * Time.fixedDeltaTime, 0);
            transform.localScale = Scale;
            Scale += new Vector3(0.02f, 0.02f, 0.02f);
        }
        else if (_Type == 3)
        {
            Opacity -= 1 * Time.fixedDeltaTime;
            transform.position += new Vector3(0, _Speed * Time.fixedDeltaTime, 0);
            transform.localScale = Scale + new Vector3(Mathf.Sin(angle) * 0.2f, 0, 0);
            angle += 5 * Time.fixedDeltaTime;
            if (angle > 2 * Mathf.PI)
            {
                angle -= 2 * Mathf.PI;
            }
        }

        // Going inactive marks the object as free for SmokePool.GetNextFree; the colour below is
        // still written on this step.
        if (Opacity < 0) gameObject.SetActive(false);

        Image.color = new Color(1, 1, 1, Opacity);
    }
}

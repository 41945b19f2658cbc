/*
 * Pulses an object along a sine of the given Amplitude and Speed, either as an offset added to its
 * starting scale or, when Alpha is set, as the alpha of its Image. The Image and its colour are
 * read in Start only when Alpha is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pulser : MonoBehaviour
{
    public bool Positive;
    public bool Alpha;
    public bool SyncAll;
    private Vector3 OriginalScale;
    public float Amplitude = 2;
    public float Speed = 1;
    private Color OriginalColour;
    private float Angle;
    private Image Image;

    void Start()
    {
        OriginalScale = transform.localScale;
        if (Alpha)
        {
            Image = GetComponent<Image>();
            OriginalColour = Image.color;
        }
    }

    void FixedUpdate()
    {
        float scale;

        // With SyncAll the phase comes from the shared fixed-time clock, so all synced pulsers
        // move in step; otherwise each uses its own Angle, which grows by 10 per second.
        if (SyncAll) scale = Mathf.Sin(Time.fixedTime * Speed) * Amplitude;
        else scale = Mathf.Sin(Angle * Speed) * Amplitude;

        // Positive folds the wave to its absolute value, so the offset never goes below zero.
        if (Positive) if (scale < 0) scale = -scale;

        if (Alpha)
        {
            Image.color = new Color(OriginalColour.r, OriginalColour.g, OriginalColour.b, scale);
        }
        else transform.localScale = OriginalScale + new Vector3(scale, scale, scale);
        Angle += 10*Time.fixedDeltaTime;
    }
}

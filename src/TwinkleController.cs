/*
 * Drives a separate twinkle Image that stays deactivated between flashes. Every 3 to 5 seconds it
 * is active for half a second while it spins and fades in and out on a sine.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwinkleController : MonoBehaviour
{
    float TwinkleTimer;
    float Angle;
    public Image Twinkle;

    void FixedUpdate()
    {
        TwinkleTimer -= Time.fixedDeltaTime;
        if (TwinkleTimer <= 0)
        {
            TwinkleTimer = Random.Range(3f, 5f);
            Twinkle.gameObject.SetActive(false);
        }
        // This is a separate check rather than an else; on the step where the timer resets it
        // fails only because the new timer is at least 3. Alpha peaks at 1 when 0.25 s remain.
        if (TwinkleTimer <= 0.5f)
        {
            if (Twinkle.gameObject.activeSelf == false) Twinkle.gameObject.SetActive(true);
            Twinkle.color = new Color(1, 1, 1, Mathf.Sin(TwinkleTimer * 2 * Mathf.PI));
            Angle += Time.fixedDeltaTime * 100;
            Twinkle.transform.localRotation = Quaternion.AngleAxis(Angle, new Vector3(0, 0, 1));
        }
    }
}

/*
 * Repeatedly flashes an Image at full scale, then shrinks and fades it. Between flashes it waits a
 * random time from MinRepeatTime to MinRepeatTime+RepeatRandomTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomFadeScale : MonoBehaviour
{
    float Opacity = 1;
    float Timer;
    public float MinRepeatTime = 1;
    public float RepeatRandomTime = 5;
    public float FadeSpeed = 1;
    public float ScaleSpeed = 1;
    private Image Image;

    void Start()
    {
        Image = gameObject.GetComponent<Image>();
        // Restart is called here only to pick the first random wait; zeroing Opacity afterwards
        // keeps the image hidden until that wait runs out.
        Restart();
        Opacity = 0;
        Image.color = new Color(1, 1, 1, Opacity);
    }

    public void Restart()
    {
        Opacity = 1.5f;
        transform.localScale = new Vector3(1, 1, 1);
        Timer = Random.Range(MinRepeatTime, MinRepeatTime + RepeatRandomTime);
    }

    void FixedUpdate()
    {
        if (Opacity <= 0)
        {
            // The wait counts down only while the image is fully faded.
            Timer -= Time.fixedDeltaTime;
            if (Timer < 0)
            {
                Restart();
            }
        }
        else
        {
            transform.localScale -= new Vector3(1, 1, 1) * Time.fixedDeltaTime * ScaleSpeed;
            Image.color = new Color(1, 1, 1, Opacity);
            // Opacity starts at 1.5 and drops by 1.5×FadeSpeed per second, so each fade lasts
            // 1/FadeSpeed seconds.
            Opacity -= 1.5f * Time.fixedDeltaTime * FadeSpeed;
        }
    }
}

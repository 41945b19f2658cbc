/*
 * Animates talking lips by setting the mouth image to one of the first three sprites at random
 * after each random wait between MinLipTime and MaxLipTime, so MouthSprites needs at least three
 * entries.
 */
using UnityEngine.UI;

public class MouthController : UnityEngine.MonoBehaviour
{
    public Image Mouth;
    public UnityEngine.Sprite[] MouthSprites;
    public float MinLipTime = 0.1f;
    public float MaxLipTime = 0.3f;

    float TalkTimer = 0.2f;

    void FixedUpdate()
    {
        TalkTimer -= UnityEngine.Time.fixedDeltaTime;
        if (TalkTimer < 0.0f)
        {
            TalkTimer = UnityEngine.Random.Range(MinLipTime, MaxLipTime);
            Mouth.sprite = MouthSprites[UnityEngine.Random.Range(0, 3)];
        }
    }
}

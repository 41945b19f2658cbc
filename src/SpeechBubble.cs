/*
 * Shows a random bubble sprite or hides the bubble, choosing again every 1 to 3 seconds in a
 * coroutine that runs as long as the object does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SpeechBubble : MonoBehaviour
{
    public Sprite[] BubbleTextures;
    private float _ChooseTime;
    private Image _Image;
    int SpeechChance = 14;

    void Start()
    {
        _Image = GetComponent<Image>();
        StartCoroutine(ChooseBubble());
    }

    IEnumerator ChooseBubble()
    {
        while (true)
        {
            // With SpeechChance at 14, values 0 to 7 pick one of the first eight sprites and 8 to
            // 13 hide the bubble, so the bubble shows 8 times in 14; BubbleTextures needs at least
            // eight entries.
            int which = Random.Range(0, SpeechChance);
            if (which > 7)
            {
                transform.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
                _Image.sprite = BubbleTextures[which];
            }
            float wait_time = Random.Range(0, 3) + 1;
            yield return new WaitForSeconds(wait_time);
        }
    }
}

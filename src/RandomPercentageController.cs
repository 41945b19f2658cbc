/*
 * Writes a random whole percentage from 1000 to 10000 into the text, first on the opening step and
 * then every 3 to 5 seconds.
 */
using UnityEngine;
using TMPro;

public class RandomPercentageController : MonoBehaviour
{
    private float Timer;
    public TextMeshProUGUI Text;

    void FixedUpdate()
    {
        Timer -= Time.fixedDeltaTime;
        if (Timer <= 0)
        {
            Text.text = Random.Range(1000, 10001) + "%";
            Timer = Random.Range(3f, 5f);
        }
    }
}

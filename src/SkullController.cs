/*
 * Shows an image that grows from a tenth of its size while fading out, then deactivates itself;
 * Restart resets size and opacity so it can be reused.
 */
using UnityEngine;

using UnityEngine.UI;

public class SkullController : MonoBehaviour 
{
    private Image Image;
    private float Opacity = 1f;

    /// <summary>
    /// Start
    /// </summary>
	void Start () 
    {
        Image = gameObject.GetComponent<Image>();
        Restart();
	}

    public void Restart()
    {
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Opacity = 1f;
    }

    /// <summary>
    /// FixedUpdate
    /// </summary>
    void FixedUpdate()
    {
        // Scale grows by 1 per second while opacity falls by 1 per second, so after about one
        // second the image is near 1.1 scale and hidden.
        transform.localScale += new Vector3(1f,1f,1f) * Time.fixedDeltaTime;
        Image.color = new Color(1f, 1f, 1f, Opacity);
        Opacity -= 1f * Time.fixedDeltaTime;
        if (Opacity < 0)
        {
            gameObject.SetActive(false);
        }
    }
}

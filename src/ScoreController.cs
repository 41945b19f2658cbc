/*
 * Animates a floating cash label: Init sets its text and amount, and each physics step then moves
 * it, wobbles its width, fades its text and deactivates it when the fade ends. Negative amounts
 * sink at 60 units per second and all others rise at 120. Init must run before the first
 * FixedUpdate, because that is where Text is fetched.
 */
using UnityEngine;
using TMPro;

public class ScoreController : MonoBehaviour 
{
    private GameResources _GameResources = null;
    private GameResources GameResources
    {
        get
        {
            if (_GameResources == null)
            {
                _GameResources = Camera.main.GetComponent<GameResources>();
            }
            return _GameResources;
        }
    }

    private GameUI _GameUI = null;
    private GameUI GameUI
    {
        get
        {
            if (_GameUI == null)
            {
                _GameUI = Camera.main.GetComponent<GameUI>();
            }
            return _GameUI;
        }
    }

    private TextMeshProUGUI Text;
    /// <summary>
    /// Opacity starts at 2 and falls by 1 per second, so the label stays active for about two
    /// seconds.
    /// </summary>
    private float Opacity = 2f;
    private float angle;
    private Vector3 Scale = new Vector3(1f,1f,1f);
    private double Cash = 0d;

    // Velocity
    private Vector3 Velocity;

    /// <summary>
    /// Init
    /// </summary>
    public void Init(double cash)
    {
        Text = GetComponent<TextMeshProUGUI>();
        Text.text = Utils.NumberToStringOnePoint(cash, false);
        Cash = cash;
    }

    /// <summary>
    /// Start
    /// </summary>
	void Start () 
    {
        transform.localScale = Scale;
        Restart();
	}
	
	// Restart
	public void Restart () 
    {
        Opacity = 2f;
	}

    /// <summary>
    /// FixedUpdate
    /// </summary>
    void FixedUpdate()
    {
        if (Cash < 0)
        {
            transform.position -= new Vector3(0f, 60f * Time.fixedDeltaTime, 0f);
        }
        else
        {
            transform.position += new Vector3(0f, 120f * Time.fixedDeltaTime, 0f);
        }

        Opacity -= 1f * Time.fixedDeltaTime;
        if (Opacity < 0f)
        {
            gameObject.SetActive(false);
        }

        // Width swings by up to 0.1 around the base scale; angle advances 5 radians per second,
        // giving one cycle about every 1.26 seconds.
        transform.localScale = Scale + new Vector3(Mathf.Sin(angle) * 0.1f, 0f, 0f);

        angle += 5f * Time.fixedDeltaTime;
        // Wrapping keeps angle within one turn, so it does not grow without limit.
        if (angle > 2f * Mathf.PI)
        {
            angle -= 2f * Mathf.PI;
        }
    
        Text.color = new Color(1f, 1f, 1f, Opacity);
    }
}

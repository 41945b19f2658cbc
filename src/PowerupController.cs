/*
 * Drives one powerup card. Set binds it to a PowerupsManager entry by id. Each FixedUpdate reads
 * that powerup's countdown from GameData.PowerupTimers and switches between an idle view, with
 * description and use button, and an active view with a timer bar and time text. Pressing use
 * forwards the id to GameController.BuyPowerup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerupController : MonoBehaviour 
{
	public	TextMeshProUGUI			Name;
	public	TextMeshProUGUI			Description;
	public	TextMeshProUGUI			Cost;
	public	Image					Icon;
	public	Button					UseButton;
	public Transform				ExtraParent;
	public RectTransform			PowerupBarBG;
	public RectTransform			TimerBG;
	public RectTransform			TimerBar;
	public TextMeshProUGUI			Timer;
	public TextMeshProUGUI			Multiplier;
	public GameObject               CashIcon;
	public GameObject               ClockIcon;
	public RiserController          Arrow;
	/// <summary>
	/// Full size of the timer background, captured the first time a timer runs. Width 0 means it
	/// has not been captured yet, since a default Rect is all zeros.
	/// </summary>
	private Rect					OriginalTimerBarRect;
	private GameResources			_GameResources = null;
	private GameResources			GameResources 
	{
		get
		{
			if ( _GameResources == null )
				_GameResources = Camera.main.GetComponent<GameResources>();

			return _GameResources;
		}
	}
	private GameController			_GameController;
	private GameController			GameController
	{
		get
		{
			if ( _GameController == null )
				_GameController = Camera.main.GetComponent<GameController>();

			return _GameController;
		}
	}

	/// <summary>
	/// Set must run before the first FixedUpdate, because this -1 would otherwise be used directly
	/// as an index into PowerupTimers.
	/// </summary>
	int								PowerupID = -1;

	void Start()
	{
	}
	public void Set( int powerup )
	{
		PowerupID = powerup;

		UpdateUI();

        // Ids up to BigPeepers multiply cash and show the cash icon. Later ids speed up time and
        // show the clock.
        if (powerup <= (int)ePowerupID.BigPeepers)
        {
            this.CashIcon.SetActive(true);
            this.ClockIcon.SetActive(false);
        }
        else
        {
            this.CashIcon.SetActive(false);
            this.ClockIcon.SetActive(true);
        }

        this.Multiplier.text = "x" + PowerupsManager.GetPowerup(powerup).Speed;
        // The arrow speed rises with the multiplier: Speed 10 gives 5 + 10 × 2 = 25.
        this.Arrow.Speed = 5 + PowerupsManager.GetPowerup(powerup).Speed * 2;

        AttachExtra();
	}

	private void FixedUpdate()
	{
		var gameData = Archon.Instance.GameData;
		float timer = gameData.PowerupTimers[PowerupID];		

		if ( timer > 0 )
		{
			// Visibility changes only when the state differs, so Fudge runs once as each element
			// appears rather than on every tick.
			if ( PowerupBarBG.gameObject.activeSelf == false )
			{
				PowerupBarBG.gameObject.SetActive( true );
				Timer.gameObject.SetActive( true );
				Utils.Fudge( PowerupBarBG.gameObject );
				Utils.Fudge( Timer.gameObject );
			}

			if ( Description.gameObject.activeSelf == true )
			{
				Description.gameObject.SetActive( false );
				UseButton.gameObject.SetActive( false );
			}

			float time = PowerupsManager.GetPowerup( PowerupID ).Duration;
			// Captured before the first SetBarRect call on TimerBG, so every later call receives
			// the same reference size.
			if ( OriginalTimerBarRect.width == 0f )
			{
				OriginalTimerBarRect = TimerBG.rect;
			}
			Utils.SetBarRect( timer, time, OriginalTimerBarRect, TimerBG, true );
			Timer.text = (Utils.TimeToHMSString( timer ));
		}
		else
		{
			if ( PowerupBarBG.gameObject.activeSelf == true)
			{
				PowerupBarBG.gameObject.SetActive( false );
				Timer.gameObject.SetActive( false );
			}

			if ( Description.gameObject.activeSelf == false )
			{
				Description.gameObject.SetActive( true );
				UseButton.gameObject.SetActive( true );
				Utils.Fudge( Description.gameObject );
				Utils.Fudge( UseButton.gameObject );
			}
		}
	}
	public void UpdateUI()
	{
		var powerup = PowerupsManager.GetPowerup( PowerupID );

		Name.text = powerup.Name;
		Cost.text = "" + powerup.Cost;      
		Description.text = powerup.Description;
	}

	public void AttachExtra() 
	{
	}

	public void UsePressed()
	{
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);

        this.GameController.BuyPowerup( PowerupID );
	}
}

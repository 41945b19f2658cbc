/*
 * Runs a talking-character speech dialog. SetMessage fills the bubble and opens it, and
 * FixedUpdate keeps swapping mouth and eye sprites at random intervals to animate the face.
 * Closing through Show(false) plays a tap sound, hides the input blocker and fires the dismiss
 * callback. UseForMini turns the dialog into an accept/decline prompt: it stores both callbacks,
 * raises the blocker and disables the main button. Either button then runs its own callback and
 * closes the dialog.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DalriroCrossplatformAudio;
using TMPro;

public class MiniIntroDialogController : MonoBehaviour 
{
	public GameObject SpeechBubble;
	public TextMeshProUGUI Message;
	public Button MainButton;
    public GameObject Blocker;

    public Image Mouth;
    public Image Eyes;
    public Sprite[] MouthSprites;
    public Sprite[] EyesSprites;

    private float TalkTimer = 0.2f;
    private float EyesTimer = 0.5f;

    private Action AcceptCallback;
    private Action DismissCallback;
    private Action DeclineCallback;

    // Use this for initialization
    void Start () 
	{
		
	}

	public void SetMessage(string message, bool show = true)
	{
		Message.text = message;
		if(show == true)
			Show(true);
	}

	public virtual void Show(bool show)
	{
        // The object is activated first so the Animator can play even if the dialog was hidden.
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
        var animator = GetComponent<Animator>();

		if (show == true)
		{
			animator.Play("MiniDialogOpenAnm");
		}
		else
		{
            AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP, -1, 0, false);
            animator.Play ("MiniDialogCloseAnm");
            if (Blocker != null)
                Blocker.SetActive(false);

            if (DismissCallback != null)
            {
                DismissCallback();
            }
        }
    }

    public void SetDismissCallback(Action tapped)
    {
        DismissCallback = tapped;
    }

    private void FixedUpdate()
    {
        TalkTimer -= Time.fixedDeltaTime;
        if (TalkTimer < 0)
        {
            TalkTimer = UnityEngine.Random.Range(0.1f, 0.3f);
            // Random.Range with integers excludes the upper bound, so only indices 0 to 2 are
            // picked and each sprite array needs at least three entries.
            Mouth.sprite = MouthSprites[UnityEngine.Random.Range(0, 3)];
        }

        EyesTimer -= Time.fixedDeltaTime;
        if (EyesTimer < 0)
        {
            EyesTimer = UnityEngine.Random.Range(0.3f, 0.7f);
            Eyes.sprite = EyesSprites[UnityEngine.Random.Range(0, 3)];
        }
    }

    public void UseForMini(Action accept_callback, Action decline_callback)
    {
        // Blocker is used here without the null check that Show applies, so it must be assigned
        // before this mode is used.
        Blocker.SetActive(true);
        AcceptCallback = accept_callback;
        DeclineCallback = decline_callback;
        MainButton.interactable = false;
    }

    public void AcceptPressed()
    {
        if(AcceptCallback != null)
        {
            AcceptCallback();
        }
        // Because closing goes through Show(false), the dismiss callback also fires after an
        // accept, right after AcceptCallback.
        Show(false);
    }

    public void DeclinePressed()
    {
        if (DeclineCallback != null)
        {
            DeclineCallback();
        }
        Show(false);
    }
}

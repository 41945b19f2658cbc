/*
 * Base for dialogs: SlideIn activates the object and plays the show sound, and SlideOut plays the
 * hide sound and deactivates it; both are virtual.
 */
using UnityEngine;

public class DlgController : MonoBehaviour
{
	public virtual void SlideIn()
	{
		gameObject.SetActive(true);
		AudioManager.Instance.PlaySound(AudioManager.SFX_DLG_SHOW);
	}

	public virtual void SlideOut()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_DLG_HIDE);
		gameObject.SetActive(false);
	}
}

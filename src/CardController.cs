/*
 * Shows a Matchy card as face-down or face-up by swapping its sprite and hiding or showing its
 * face and bomb images. Init sets its sprites and turns it face-down, and a tap is passed to
 * MatchyController only while the card is face-down.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardController : MonoBehaviour
{
	public Image Face;
	public Image Bomb;

	private MatchyController _MatchyController;
	private Sprite _BackSprite;
	private Sprite _FrontSprite;
	private Sprite _BombSprite;
	private bool _IsBackFacing;

	public Sprite BombSprite
	{
		get
		{
			return _BombSprite;
		}
	}

	public bool IsBackFacing
	{
		get
		{
			return _IsBackFacing;
		}
	}

	public void Init(MatchyController controller, Sprite bomb, Sprite back, Sprite front, Sprite face)
	{
		_MatchyController = controller;
		_BombSprite = bomb;
		_BackSprite = back;
		_FrontSprite = front;

		Bomb.sprite = bomb;
		Face.sprite = face;

		// Every card starts face-down after Init.
		ShowBack();
	}

	public void ShowBack()
	{
		_IsBackFacing = true;
		GetComponent<Image>().sprite = _BackSprite;
		Face.gameObject.SetActive(false);
		Bomb.gameObject.SetActive(false);
	}

	public void ShowFront()
	{
		_IsBackFacing = false;
		GetComponent<Image>().sprite = _FrontSprite;
		Face.gameObject.SetActive(true);
		Bomb.gameObject.SetActive(true);
	}

	public void Tapped()
	{
		// Taps on a face-up card are ignored, so a card already shown cannot be picked again.
		if (_IsBackFacing)
			_MatchyController.CardTouched(this);
	}
}

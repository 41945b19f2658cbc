/*
 * One block in the Stacky minigame. It sweeps left and right near the top until Drop is called,
 * then falls onto the highest sibling. It either settles there and asks the controller to spawn
 * the next block, or misses, which deactivates it and loses the game. Init must run before Start,
 * because Start reads the sprites from the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropperController : MonoBehaviour
{
	/// <summary>
	/// Indexes both SpriteFrames1, for the moving block, and SpriteFrames2, for the landed one.
	/// </summary>
	public int Type;

	private StackyController _StackyController;
	private bool _MovingRight = true;
	private bool _Dropping;
	private bool _Landed;

	public void Init(StackyController controller)
	{
		_StackyController = controller;
	}

	void Start()
	{
		GetComponent<Image>().sprite = _StackyController.SpriteFrames1[Type];
		// Each new block starts at the horizontal centre, 450 units up.
		transform.localPosition = new Vector3(0, 450, 0);
	}

	public void Drop()
	{
		_Dropping = true;
	}

	void FixedUpdate()
	{
		if (_Landed)
			return;

		if (!_Dropping)
		{
			float step = _StackyController.Speed * Time.fixedDeltaTime;
			transform.localPosition += new Vector3(_MovingRight ? step : -step, 0, 0);

			// Direction flips only while still heading outward past ±250, so an overshoot can't
			// flip it back and forth.
			if ((transform.localPosition.x > 250 && _MovingRight) || (transform.localPosition.x < -250 && !_MovingRight))
			{
				_MovingRight = !_MovingRight;
				_StackyController.PlaySound(StackyController.SFX_BOUNCE);
			}
			return;
		}

		RectTransform top = null;
		// The stack top is the sibling with the greatest y; the parent must hold at least one
		// other child for top to be set.
		foreach (Transform child in transform.parent)
		{
			if (child != transform && (top == null || child.localPosition.y > top.localPosition.y))
				top = child as RectTransform;
		}

		float height = ((RectTransform)transform).sizeDelta.y;
		// Resting centre height: with the top at y 0, 100 tall, and this block 100 tall, topY = 0
		// + 100 = 100.
		float topY = top.localPosition.y + (top.sizeDelta.y + height) / 2;

		// Falls at 1000 units per second once dropped.
		transform.localPosition -= new Vector3(0, 1000 * Time.fixedDeltaTime, 0);

		if (transform.localPosition.y <= topY)
		{
			_Landed = true;

			// The block lands if its centre is within half the top's width of the top's centre: a
			// 200-wide top at x 0 accepts x strictly between -100 and 100.
			if (Mathf.Abs(transform.localPosition.x - top.localPosition.x) < top.sizeDelta.x / 2)
			{
				// Snaps to topY to remove the overshoot from the last fall step.
				transform.localPosition = new Vector3(transform.localPosition.x, topY, 0);
				GetComponent<Image>().sprite = _StackyController.SpriteFrames2[Type];
				_StackyController.PlaySound(StackyController.SFX_LANDED);
				_StackyController.SpawnDropper();
			}
			else
			{
				gameObject.SetActive(false);
				_StackyController.GameOver(false);
			}
		}
	}
}

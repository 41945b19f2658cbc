/*
 * Moves a Bomby missile in a straight line at constant speed toward the controller's current
 * target. The direction is fixed when Restart runs, so a later click does not turn a missile
 * already in flight. A missile that leaves the play area or hits a bomb is deactivated, and a hit
 * is passed to BombyController.DestroyBomb.
 */
using UnityEngine;

public class BombyMissileController : MonoBehaviour
{
	public float Speed = 800;

	private BombyController _BombyController;
	private Vector3 _Velocity;

	public void Init(BombyController controller)
	{
		_BombyController = controller;
		Restart();
	}

	public void Restart()
	{
		// Normalising keeps the speed at 800 whatever the distance to the target.
		_Velocity = (_BombyController.Target - transform.position).normalized * Speed;
	}

	void FixedUpdate()
	{
		transform.position += _Velocity * Time.fixedDeltaTime;

		// Movement uses world position but the bounds test uses local position, so the limits of
		// 400 and 700 are in the parent panel's units.
		if (Mathf.Abs(transform.localPosition.x) > 400 || Mathf.Abs(transform.localPosition.y) > 700)
			gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		BombController bomb = collider.GetComponent<BombController>();

		if (bomb != null)
		{
			// Deactivated rather than destroyed so the missile pool can reuse it.
			gameObject.SetActive(false);
			_BombyController.DestroyBomb(bomb);
		}
	}
}

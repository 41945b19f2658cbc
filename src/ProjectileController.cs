/*
 * Moves a Shooty projectile vertically at Speed units per second and deactivates it above 1000 or
 * below -700. A downward projectile (negative Speed) that touches the player is deactivated and
 * ends the game as a loss.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
	public float Speed;

	private ShootyController _ShootyController;

	public void Init(ShootyController controller)
	{
		_ShootyController = controller;
	}

	void FixedUpdate()
	{
		transform.localPosition += new Vector3(0, Speed * Time.fixedDeltaTime, 0);

		if (transform.localPosition.y > 1000 || transform.localPosition.y < -700)
			gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (Speed < 0 && collider.GetComponent<ShootyPlayerController>() != null)
		{
			gameObject.SetActive(false);
			_ShootyController.GameOver(false);
		}
	}
}

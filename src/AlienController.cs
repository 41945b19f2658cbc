/*
 * Lets an alien in the Shooty minigame react to being hit by a bullet, passing the hit to the
 * ShootyController it was given in Init.
 */
using UnityEngine;

public class AlienController : MonoBehaviour
{
	private ShootyController _ShootyController;

	public void Init(int i, int j, int type, ShootyController controller)
	{
		_ShootyController = controller;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Bullets are matched by object name; Instantiate names a copy of the "Bullet" prefab
		// "Bullet(Clone)", so renaming that prefab stops hits from registering.
		if (collider.gameObject.name == "Bullet(Clone)")
		{
			// The bullet is only deactivated, not destroyed, so its pool can hand it out again.
			collider.gameObject.SetActive(false);
			_ShootyController.DestroyAlien(this);
		}
	}
}

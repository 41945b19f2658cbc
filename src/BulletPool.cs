/*
 * Spawns bullets relative to the player: the position passed in is treated as an offset from the
 * player's position before the shared pool logic runs.
 */
using UnityEngine;

public class BulletPool : BombPool
{
    private ShootyPlayerController _ShootyPlayerController;

    public void Init(ShootyPlayerController player, ShootyController controller)
    {
        _ShootyPlayerController = player;
        // Also sets the controller that new projectiles are initialised with.
        Init(controller);
    }

    public override RectTransform GetNextFree(Vector3 pos, Transform prefab)
    {
        return base.GetNextFree(pos + _ShootyPlayerController.transform.position, prefab);
    }
}

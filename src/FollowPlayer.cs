using UnityEngine;

/// <summary>
/// On "Main Camera": keeps the camera over the player while it is alive.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
	public Transform player;

	void LateUpdate()
	{
		if (player && !GameContext.playerDie)
			transform.position = new Vector3(player.position.x, player.position.y, -10);
	}
}

using UnityEngine;

public class WallTrigger : MonoBehaviour
{
	// On the Plane behind the blocks, which the player's body reaches once past them
	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player == null) return;

		// Walls first: the score's text shows their count
		GameManager.wallsCompletedThisLevel++;
		GameManager.score++;
		GetComponentInParent<Wall>().Explode(player.transform.position);
	}
}

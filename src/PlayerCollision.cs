/*
 * Kills the player on the first trigger contact. The static exploding flag blocks repeats until
 * Start or Player.Reset clears it.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {

	private Player player;
	public static bool exploding;
	float radius = 5f;
	float power = 1000f;
	
	void Start ()
	{
		GetComponent<Renderer>().enabled = false;
		player = GetComponentInParent<Player> ();
		exploding = false;
	}

	public void OnTriggerEnter ( Collider other )
	{
		if ( exploding ) return;

		Explode ();
		GetComponentInParent<Player> ().PlayerDead.Invoke ();
		player.SetState ( false, true );
	}

	void Explode ()
	{
		// Set before anything else, so triggers entered during the death sequence return early.
		exploding = true;
		Vector3 explosionPos = player.transform.position + Vector3.down * 0f + Vector3.forward * 0f;
		var exploder = Instantiate ( GetComponentInParent<Player> ().exploderPrefab );
		exploder.transform.position = player.transform.position;
		exploder.transform.rotation = player.transform.rotation;
		Destroy ( exploder.gameObject, 5f );

		foreach ( Rigidbody rb in exploder.GetComponentsInChildren<Rigidbody> () ) {
			// Pushes each debris body away from the player position with power 1000, radius 5 and
			// upward modifier 3.
			rb.AddExplosionForce ( power, explosionPos, radius, 3.0f );
		}

		player.ShowPlayerModel ( false );
		player.PlayDeathSound ();
	}
}

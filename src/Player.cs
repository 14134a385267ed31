/*
 * Switches the player's movement and rotation components together, and optionally its wall
 * spawner. Each scene load disables movement and rotation but leaves the spawner as it is. Reset
 * disables all three, shows the model again and clears PlayerCollision.exploding so a later
 * trigger can kill again.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player : MonoBehaviour {

	public GameObject[] blocks;
	public Transform exploderPrefab;
	public UnityEvent PlayerDead;

	[SerializeField]
	private GameObject playerModel;

	[SerializeField]
	private AudioSource aSource;

	private void OnLevelWasLoaded ( int level )
	{
		SetState ( false, false );
	}

	public void SetState ( bool state, bool includeWallSpawner = true )
	{
		GetComponent<PlayerMovement>().enabled = state;
		GetComponentInChildren<PlayerRotation>().enabled = state;
		if ( includeWallSpawner )
			GetComponent<WallSpawner>().enabled = state;
	}

	public void Reset()
	{
		SetState ( false, true );
		ShowPlayerModel ( true );
		PlayerCollision.exploding = false;
	}

	public void ShowPlayerModel ( bool state )
	{
		playerModel.SetActive ( state );
	}

	public void PlayDeathSound()
	{
		aSource.Play ();
	}
}

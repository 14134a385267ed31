/*
 * Moves the player forward along its local axis each frame at a level-based speed plus a Jump-axis
 * boost. Reset returns it to the position recorded in Start.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float baseSpeed = 2f;
	public float speed;
	public float maxSpeedBoost = 10f;
	private float currentSpeedBoost;
	private Vector3 initialPos;

	private void Start()
	{
		initialPos = transform.position;
		SetSpeed ( GameManager.level );
	}

	private void Update () {
        currentSpeedBoost = ( Input.GetAxis ( "Jump" ) ) * maxSpeedBoost;
        transform.Translate ( Vector3.forward * ( speed + currentSpeedBoost ) * Time.deltaTime );
	}

	public void SetSpeed ( int gameLevel )
	{
		// Example: base 2, modifier 5 and level 3 give a speed of 9.
		speed = baseSpeed + GameManager.difficultyModifier + (gameLevel - 1);
	}

	public void Reset ()
	{
		transform.position = initialPos;
	}
}

/*
 * Tweens the cube to (9, 4, 0) and green over 4 s, ping-ponging forever.
 */
using UnityEngine;


public class SimpleTween : BaseDemoGUI
{
	public Transform cube;

	
	private void Start()
	{
		_tween = Go.to( cube, 4f, new GoTweenConfig()
			.position( new Vector3( 9, 4, 0 ), false )
			.materialColor( Color.green, "_Color", false )
			.setIterations( -1, GoLoopType.PingPong ) );
	}
}
